/*
 * Asset describing one domino pack: its id, its tile set and the sprites that skin the UI for that
 * pack. GetTileSpriteByPips scans the tile list and matches the pips only in the given order, so
 * asking for (3,5) does not find a tile stored with pips1 5 and pips2 3. When nothing matches it
 * returns null. The other getters return their fields unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace DominoStars.Databases
{
    [CreateAssetMenu(menuName = "ScriptableObjects/DominoPackData")]
    public class DominoPackData : ScriptableObject
    {
        public int packId;
        public Sprite tileBack;
        public List<DominoTileData> tiles;        
        public Sprite background;
        public Sprite backgroundGame;
        public Sprite backgroundGameShadowBottom;
        public Sprite buttonLong;
        public Sprite buttonShort;
        public Sprite progressBarBackground;
        public Sprite popupBackground;
        public Sprite popupTitleBackground;

        public Sprite GetTileSpriteByPips(int pips1, int pips2)
        {
            // FirstOrDefault stops at the first match, so a duplicate pip pair further down the
            // list is never returned.
            DominoTileData dominoTileData = tiles.FirstOrDefault(t => t.pips1 == pips1 && t.pips2 == pips2);

            if (dominoTileData != null)            
                return dominoTileData.sprite;
            else return null;
        }

        public Sprite GetTileBackSprite()
        {
            return tileBack;
        }

        public Sprite GetBackgroundSprite()
        {
            return background;
        }

        public Sprite GetGameBackgroundSprite()
        {
            return backgroundGame;
        }

        public Sprite GetGameBackgroundShadowBottomSprite()
        {
            return backgroundGameShadowBottom;
        }

        public Sprite GetLongButtonSprite()
        {
            return buttonLong;
        }

        public Sprite GetShortButtonSprite()
        {
            return buttonShort;
        }

        public Sprite GetProgressBarBackgroundSprite()
        {
            return progressBarBackground;
        }

        public Sprite GetPopupBackgroundSprite()
        {
            return popupBackground;
        }

        public Sprite GetPopupTitleBackgroundSprite()
        {
            return popupTitleBackground;
        }
    }
}
