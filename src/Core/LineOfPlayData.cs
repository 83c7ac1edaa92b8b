/*
 * Holds plain data for the line of play. LineOfPlayData is the serializable committed state of
 * both open ends, and DominoPlacementData describes one placed tile. DominoPlacementPredictionData
 * holds a candidate state for one end before it is accepted.
 */
using UnityEngine;

namespace DominoStars.Core
{
    [System.Serializable]
    public class LineOfPlayData
    {
        public DominoPlacementData leftEdgeDominoPlacementData;
        public DominoPlacementData rightEdgeDominoPlacementData;

        public TileToTileDirection nextLeftTileDirection;
        public TileToTileDirection nextRightTileDirection;

        /// <summary>
        /// Shared by both ends, since tiles at either side lengthen the central row.
        /// </summary>
        public int centralRowSize;

        /// <summary>
        /// Per-end counters. Each column counter is named for the direction of the row it was
        /// reached from, and a counter returns to 0 when its run ends.
        /// </summary>
        public int leftEdgeLeftColumnSize;
        public int leftEdgeRightColumnSize;
        public int leftEdgeRowSize;
        
        public int rightEdgeRightColumnSize;
        public int rightEdgeLeftColumnSize;
        public int rightEdgeRowSize;
    }

    /// <summary>
    /// Lives only between prediction and acceptance, including while the indicators wait for a
    /// click.
    /// </summary>
    public class DominoPlacementPredictionData
    {
        public int CentralRowSize;
        public int EdgeRowSize;
        public int EdgeLeftColumnSize;
        public int EdgeRightColumnSize;
        public TileToTileDirection NextTileDirection;
        public DominoPlacementData PlacementData;
    }

    [System.Serializable]
    public class DominoPlacementData
    {
        public int Pips1;
        public int Pips2;        
        public Vector3 Position;
        public DominoPipsDirection Pips1Direction;
        /// <summary>
        /// The pip value left open for the next tile at this end.
        /// </summary>
        public int FreePips;

        public bool IsDouble
        {
            get
            {
                return Pips1 == Pips2;
            }
        }
    }
}
