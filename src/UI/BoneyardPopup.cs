/*
 * Shows the boneyard tiles in a fixed set of domino slots and sends the player's pick back to the
 * game table. Setup fills slots in order from the tile list and hides the rest; it also stores the
 * table, so it must run before any click reaches DominoTileClicked. GetRandomTile draws without a
 * click by hiding one visible slot and returning its tile. The interaction blocker stays on for as
 * long as the popup is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using DominoStars.Core;
using UnityEngine;

namespace DominoStars.UI
{
    /// <summary>
    /// Popup with boneyard dominoes that player can draw during the game
    /// </summary>
    public class BoneyardPopup : MonoBehaviour
    {
        [SerializeField]
        private GameObject interactionBlocker;
        [SerializeField]
        private List<BoneyardDomino> boneyardDominoes;

        private GameTable _gameTable;

        private void OnEnable()
        {
            interactionBlocker.SetActive(true);
        }

        private void OnDisable()
        {
            interactionBlocker.SetActive(false);
        }

        public void Setup(GameTable gameTable, List<DominoTile> tiles)
        {
            _gameTable = gameTable;

            // Slots past tiles.Count are hidden, and tiles past the slot count get no slot; e.g. 7
            // slots and 4 tiles show slots 0 to 3 and hide 4 to 6.
            for (int i = 0; i < boneyardDominoes.Count; i++)
            {
                if (i < tiles.Count)
                {
                    boneyardDominoes[i].Setup(tiles[i]);
                }
                else
                {
                    boneyardDominoes[i].Hide();
                }
            }
        }

        public int VisibleDominoes()
        {
            return boneyardDominoes.Count(d => d.IsVisible());
        }

        public void DominoTileClicked(DominoTile tile)
        {
            _gameTable.PlayerChoseTileFromBoneyard(tile);
        }

        /// <summary>
        /// Integer Random.Range excludes its upper bound, so the index runs from 0 to Count - 1. It
        /// needs at least one visible slot, because with none the index is 0 into an empty list.
        /// </summary>
        public DominoTile GetRandomTile()
        {
            var visibleDominoes = boneyardDominoes.Where(d => d.IsVisible()).ToList();
            var random = Random.Range(0, visibleDominoes.Count);
            var dominoToUse = visibleDominoes[random];
            // A hidden slot drops out of VisibleDominoes and of later random picks, so the same
            // tile cannot be drawn twice this way.
            dominoToUse.Hide();

            return dominoToUse.GetDominoTile();
        }
    }
}
