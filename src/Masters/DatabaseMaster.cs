/*
 * Serves as one persistent access point for the assets of the domino pack the player has currently
 * selected. Awake keeps the first instance alive across scene loads and destroys any later copy.
 * Every getter looks up the current pack afresh through one private lookup, keyed by the pack id
 * held by GameMaster, and then forwards to that pack's own getter. Because the lookup runs on each
 * call, a change of the current id in GameMaster takes effect on the next call without notifying
 * this class. When no pack matches, each getter returns null instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using DominoStars.Databases;
using UnityEngine;

namespace DominoStars.Masters
{
    public class DatabaseMaster : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the Inspector; its availablePacks list is the only place searched for the
        /// current pack.
        /// </summary>
        [SerializeField] private DominoPackDatabase packDatabase;

        public static DatabaseMaster Instance { get; private set; }

        private void Awake()
        {
            // Any later instance is destroyed together with its whole game object, so Instance
            // keeps referring to the first one that woke up.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        /// <summary>
        /// Returns all unique domino tiles for current domino pack.
        /// </summary>
        /// <returns>All domino tiles data of current pack.</returns>
        public List<DominoTileData> GetAllDominoTileData()
        {
            var dominoPackData = GetCurrentDominoPackData();
            return dominoPackData != null ? dominoPackData.tiles : null;
        }

        /// <summary>
        /// Gets a sprite for tile with specified pips.
        /// </summary>
        /// <param name="pips1">First pip amount.</param>
        /// <param name="pips2">Second pip amount.</param>
        public Sprite GetDominoTileSprite(int pips1, int pips2)
        {
            var dominoPackData = GetCurrentDominoPackData();
            // Pips are passed on in the given order; whether 2|5 and 5|2 map to the same sprite is
            // decided by GetTileSpriteByPips.
            return dominoPackData != null ? dominoPackData.GetTileSpriteByPips(pips1, pips2) : null;
        }

        /// <summary>
        /// Gets a sprite of domino tile back.
        /// </summary>
        /// <returns>Sprite of domino tile back.</returns>
        public Sprite GetDominoTileBackSprite()
        {
            var dominoPackData = GetCurrentDominoPackData();
            return dominoPackData != null ? dominoPackData.GetTileBackSprite() : null;
        }

        public Sprite GetCurrentBackgroundSprite()
        {
            var dominoPackData = GetCurrentDominoPackData();
            return dominoPackData != null ? dominoPackData.GetBackgroundSprite() : null;
        }

        public Sprite GetCurrentGameBackgroundSprite()
        {
            var dominoPackData = GetCurrentDominoPackData();
            return dominoPackData != null ? dominoPackData.GetGameBackgroundSprite() : null;
        }

        public Sprite GetCurrentGameBackgroundShadowBottomSprite()
        {
            var dominoPackData = GetCurrentDominoPackData();
            return dominoPackData != null ? dominoPackData.GetGameBackgroundShadowBottomSprite() : null;
        }

        public Sprite GetCurrentLongButtonSprite()
        {
            var dominoPackData = GetCurrentDominoPackData();
            return dominoPackData != null ? dominoPackData.GetLongButtonSprite() : null;
        }

        public Sprite GetCurrentShortButtonSprite()
        {
            var dominoPackData = GetCurrentDominoPackData();
            return dominoPackData != null ? dominoPackData.GetShortButtonSprite() : null;
        }

        public Sprite GetCurrentProgressBarBackgroundSprite()
        {
            var dominoPackData = GetCurrentDominoPackData();
            return dominoPackData != null ? dominoPackData.GetProgressBarBackgroundSprite() : null;
        }

        public Sprite GetCurrentPopupBackgroundSprite()
        {
            var dominoPackData = GetCurrentDominoPackData();
            return dominoPackData != null ? dominoPackData.GetPopupBackgroundSprite() : null;
        }

        public Sprite GetCurrentPopupTitleBackgroundSprite()
        {
            var dominoPackData = GetCurrentDominoPackData();
            return dominoPackData != null ? dominoPackData.GetPopupTitleBackgroundSprite() : null;
        }

        private DominoPackData GetCurrentDominoPackData()
        {
            // A linear search that needs GameMaster.Instance to be set. If several packs share the
            // id, the first in list order wins. If none matches, FirstOrDefault yields null, which
            // every getter above checks.
            return packDatabase.availablePacks.FirstOrDefault(p => p.packId == GameMaster.Instance.CurrentDominoPackId);
        }
    }
}
