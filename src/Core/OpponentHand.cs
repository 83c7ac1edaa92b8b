/*
 * Shows the opponent's tiles as face-down images and picks tiles for the opponent to play. Setup
 * puts the back sprite on every image and then runs UpdateHand, which each add or remove also
 * triggers. UpdateHand activates as many images as there are tiles and records the position of a
 * randomly chosen image. LineOfPlay then starts the next played tile from that position.
 */
using System.Collections.Generic;
using System.Linq;
using DominoStars.Masters;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DominoStars.Core
{
    public class OpponentHand : Hand
    {
        [SerializeField] private List<GameObject> visibleDominoes; 
        [SerializeField] private Color inactiveTileColor;

        public override void Setup(GameTable gameTable, List<DominoTile> tiles)
        {
            base.Setup(gameTable, tiles);
            SetTileGraphics();
            UpdateHand();
        }

        protected override void UpdateHand()
        {
            // The index is drawn below Tiles.Count, so when it falls within the images it always
            // names an active one. Otherwise the previous position is kept.
            var lastInteractionPosIdx = Random.Range(0, Tiles.Count);
            
            for (var i = 0; i < visibleDominoes.Count; i++)
            {
                visibleDominoes[i].SetActive(i < Tiles.Count);
                if (i == lastInteractionPosIdx)
                {
                    SetLastInteractedDominoPosition(visibleDominoes[i].transform.position);
                }
            }
        }

        public DominoTile ChooseTileByPips(int pips1, int pips2)
        {
            // Returns the first tile sharing any pip with either value; for example, values 3 and
            // 6 accept (1,6). Which end the tile fits is left to LineOfPlay.
            return Tiles.FirstOrDefault(t => t.Pips1 == pips1 || t.Pips1 == pips2 || t.Pips2 == pips1 || t.Pips2 == pips2);
        }

        public DominoTile ChooseRandomTile()
        {
            var i = Random.Range(0, Tiles.Count);
            return Tiles[i];
        }

        public void Activate(bool active)
        {
            for (var i = 0; i < visibleDominoes.Count; i++)
            {
                // The images show in full colour when active and in the inactive tint otherwise.
                visibleDominoes[i].GetComponent<UnityEngine.UI.Image>().color = active ? Color.white : inactiveTileColor;
            }
        }

        private void SetTileGraphics()
        {
            for (var i = 0; i < visibleDominoes.Count; i++)
            {
                visibleDominoes[i].GetComponent<UnityEngine.UI.Image>().sprite = DatabaseMaster.Instance.GetDominoTileBackSprite();
            }
        }
    }
}
