/*
 * Keeps one player's tiles and lets the line of play take them out. Setup stores the list it is
 * given, not a copy, so the caller, the hand and GetAllTiles all share one list. AddTile and
 * RemoveTile change that list and then call UpdateHand. UpdateHand does nothing here, and
 * subclasses override it to refresh their visuals.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DominoStars.Core
{
    public class Hand : MonoBehaviour
    {
        public Vector3 LastInteractedDominoPosition { get; private set; }

        protected List<DominoTile> Tiles;
        protected GameTable GameTable;

        public virtual void Setup(GameTable gameTable, List<DominoTile> tiles)
        {
            GameTable = gameTable;
            Clear();
            Tiles = tiles;
        }

        private void Clear()
        {
            Tiles = new List<DominoTile>();
        }

        public List<DominoTile> GetAllTiles()
        {
            return Tiles;
        }

        /// <summary>
        /// Removes the first tile whose Pips1 and Pips2 equal the given tile's, compared in that
        /// order. A null tile is ignored, and UpdateHand still runs when no tile matches.
        /// </summary>
        public void RemoveTile(DominoTile tile)
        {
            if (tile == null)
            {
                return;
            }

            var dominoTile = Tiles.FirstOrDefault(t => t.Pips1 == tile.Pips1 && t.Pips2 == tile.Pips2);

            if (dominoTile != null)
            {
                Tiles.Remove(dominoTile);
            }

            UpdateHand();
        }

        public void AddTile(DominoTile tile)
        {
            Tiles.Add(tile);

            UpdateHand();
        }

        protected virtual void UpdateHand()
        {
        }

        /// <summary>
        /// LineOfPlay reads this value as the point a tile starts from when it moves onto the
        /// table.
        /// </summary>
        public void SetLastInteractedDominoPosition(Vector3 pos)
        {
            this.LastInteractedDominoPosition = pos;
        }

        /// <summary>
        /// Returns the highest pip total among the tiles, for example 11 for a hand of (6,5) and
        /// (3,3); an empty hand gives 0.
        /// </summary>
        public int GetMostTilePips()
        {
            var mostTilePips = 0;
            
            for (var i = 0; i < Tiles.Count; i++)
            {
                var tilePips = Tiles[i].Pips1 + Tiles[i].Pips2;

                if (tilePips > mostTilePips)
                {
                    mostTilePips = tilePips;
                }
            }

            return mostTilePips;
        }
    }
}
