/*
 * Keeps a saveable snapshot of a domino game: a fixed 28-tile double-six set, plus the round
 * number, both scores, whose turn it is and the line-of-play data. Each tile carries a single
 * state, so it sits in exactly one place at a time. The setter methods find a tile by its pip pair
 * and move it between boneyard, hands and line of play. The getter methods filter the same list by
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DominoStars.Core
{
    [Serializable]
    public class GameState
    {
        /// <summary>
        /// Each pair appears once, with Pips1 never greater than Pips2 (for example 2-5 is stored
        /// as (2, 5) and never as (5, 2)). Every tile starts in the boneyard through its
        /// constructor.
        /// </summary>
        public List<SavedDominoTile> SavedDominoTiles { get; private set; } = new List<SavedDominoTile>
        {
            new SavedDominoTile(0, 0),
            new SavedDominoTile(0, 1),
            new SavedDominoTile(0, 2),
            new SavedDominoTile(0, 3),
            new SavedDominoTile(0, 4),
            new SavedDominoTile(0, 5),
            new SavedDominoTile(0, 6),
            new SavedDominoTile(1, 1),
            new SavedDominoTile(1, 2),
            new SavedDominoTile(1, 3),
            new SavedDominoTile(1, 4),
            new SavedDominoTile(1, 5),
            new SavedDominoTile(1, 6),
            new SavedDominoTile(2, 2),
            new SavedDominoTile(2, 3),
            new SavedDominoTile(2, 4),
            new SavedDominoTile(2, 5),
            new SavedDominoTile(2, 6),
            new SavedDominoTile(3, 3),
            new SavedDominoTile(3, 4),
            new SavedDominoTile(3, 5),
            new SavedDominoTile(3, 6),
            new SavedDominoTile(4, 4),
            new SavedDominoTile(4, 5),
            new SavedDominoTile(4, 6),
            new SavedDominoTile(5, 5),
            new SavedDominoTile(5, 6),
            new SavedDominoTile(6, 6)
        };

        public int CurrentRound { get; private set; }
        public int PlayerScore { get; private set; }
        public int OpponentScore { get; private set; }

        public bool IsPlayerTurn { get; private set; }

        public LineOfPlayData LineOfPlayData { get; private set; }

        public List<SavedDominoTile> GetTilesInPlayerHand()
        {
            // FindAll builds a new list on each call, so adding or removing items in it does not
            // move tiles. Its elements are the same objects, though, so calling SetState on them
            // does change this state.
            return SavedDominoTiles.FindAll(d => d.State == DominoTileState.InPlayerHand);
        }

        public List<SavedDominoTile> GetTilesInOpponentHand()
        {
            return SavedDominoTiles.FindAll(d => d.State == DominoTileState.InOpponentHand);
        }

        public List<SavedDominoTile> GetTilesInBoneyard()
        {
            return SavedDominoTiles.FindAll(d => d.State == DominoTileState.InBoneyard);
        }

        public List<SavedDominoTile> GetTilesInLineOfPlay()
        {
            return SavedDominoTiles.FindAll(d => d.State == DominoTileState.InLineOfPlay);
        }

        /// <summary>
        /// All three values are replaced together, so a caller updating one score must pass the
        /// current values of the other two.
        /// </summary>
        public void SetRoundValues(int currentRound, int playerScore, int opponentScore)
        {
            CurrentRound = currentRound;
            PlayerScore = playerScore;
            OpponentScore = opponentScore;
        }

        public void SetPlayerTurn(bool isPlayerTurn)
        {
            IsPlayerTurn = isPlayerTurn;
        }

        public void SetLineOfPlayData(LineOfPlayData lineOfPlayData)
        {
            this.LineOfPlayData = lineOfPlayData;
        }

        public void SetDominoTileToBoneyard(int pips1, int pips2)
        {
            // The match is order-sensitive. (5, 2) finds nothing because the list stores (2, 5),
            // and the null-conditional call then makes the move a silent no-op.
            SavedDominoTile tile = SavedDominoTiles.FirstOrDefault(t => t.Pips1 == pips1 && t.Pips2 == pips2);
            tile?.SetState(DominoTileState.InBoneyard);
        }

        public void SetDominoTileToPlayerHand(int pips1, int pips2)
        {
            SavedDominoTile tile = SavedDominoTiles.FirstOrDefault(t => t.Pips1 == pips1 && t.Pips2 == pips2);
            tile?.SetState(DominoTileState.InPlayerHand);
        }

        public void SetDominoTileToOpponentHand(int pips1, int pips2)
        {
            SavedDominoTile tile = SavedDominoTiles.FirstOrDefault(t => t.Pips1 == pips1 && t.Pips2 == pips2);
            tile?.SetState(DominoTileState.InOpponentHand);
        }

        public void SetDominoTileToLineOfPlay(int pips1, int pips2, Vector3 position, Quaternion rotation)
        {
            // The same order-sensitive lookup applies here. An unmatched pair returns before any
            // state or position is written.
            SavedDominoTile tile = SavedDominoTiles.FirstOrDefault(t => t.Pips1 == pips1 && t.Pips2 == pips2);
            if (tile == null)
            {
                return;
            }

            tile.SetState(DominoTileState.InLineOfPlay);
            // Position and rotation are written only here. A tile later moved back to a hand or
            // the boneyard keeps its last line-of-play placement.
            tile.SetPosition(position, rotation);
        }
    }

    [Serializable]
    public class SavedDominoTile
    {
        public int Pips1 { get; private set; }
        public int Pips2 { get; private set; }
        public DominoTileState State { get; private set; }
        public Vector3 Position { get; private set; }
        public Quaternion Rotation { get; private set; }

        /// <summary>
        /// Position and Rotation keep their default zero values until SetPosition is called.
        /// </summary>
        public SavedDominoTile(int pips1, int pips2)
        {
            Pips1 = pips1;
            Pips2 = pips2;
            State = DominoTileState.InBoneyard;
        }

        public void SetState(DominoTileState state)
        {
            State = state;
        }

        public void SetPosition(Vector3 position, Quaternion rotation)
        {
            Position = position;
            Rotation = rotation;
        }
    }
}
