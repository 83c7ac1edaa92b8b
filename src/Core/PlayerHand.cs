/*
 * Shows a hand's tiles on a fixed list of serialized domino views and passes clicks on them to the
 * game table. Setup lets the base class store the tiles first and only then redraws, so UpdateHand
 * reads the new Tiles. ActivateByPips enables the visible views whose tile has the given pips and
 * reports whether any did.
 */
using System.Collections.Generic;
using System.Linq;
using DominoStars.UI;
using UnityEngine;

namespace DominoStars.Core
{
    public class PlayerHand : Hand
    {
        [SerializeField] private List<PlayerDomino> playerDominoes;

        public override void Setup(GameTable gameTable, List<DominoTile> tiles)
        {
            base.Setup(gameTable, tiles);

            UpdateHand();
        }

        protected override void UpdateHand()
        {
            var tilesCount = Tiles.Count;

            // Views are filled in order from Tiles: with 3 tiles and 5 views, views 0 to 2 are
            // shown and set up and views 3 and 4 are hidden. Tiles beyond the view count get no
            // view.
            for (var i = 0; i < playerDominoes.Count; i++)
            {
                if (i < tilesCount)
                {
                    var domino = Tiles[i];
                    playerDominoes[i].Show(true);
                    playerDominoes[i].Setup(this, domino);
                }
                else
                {
                    playerDominoes[i].Show(false);
                }
            }
        }

        public void Activate(bool active)
        {
            for (var i = 0; i < playerDominoes.Count; i++)
            {
                playerDominoes[i].Activate(active);
            }
        }

        public bool ActivateByPips(int pips1, int pips2)
        {
            var hasContent = false;
            // Hidden views are skipped, so they keep whatever activation they last had.
            var visibleDominoes = playerDominoes.Where(d => d.IsVisible).ToList();

            for (var i = 0; i < visibleDominoes.Count; i++)
            {
                var visibleDomino = visibleDominoes[i];

                if (visibleDomino.HasPips(pips1, pips2))
                {
                    visibleDomino.Activate(true);
                    hasContent = true;
                }
                else
                {
                    visibleDomino.Activate(false);
                }
            }
            
            return hasContent;
        }

        public void DominoTileClicked(DominoTile tile)
        {
            GameTable.PlayerSelectedDominoTile(tile);
        }
    }
}
