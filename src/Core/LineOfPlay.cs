/*
 * Places domino tiles on the table's chain and animates them into position. LineOfPlayData holds
 * the committed state of both open ends: each end's last placement, its next turn direction and
 * the row and column counters that decide when the end must bend. A placement first predicts an
 * end's next state into a separate DominoPlacementPredictionData. An Accept method then copies
 * that prediction in, and MoveDominoToPosition moves the tile, saves state through GameTable and
 * reports back to GameTable when the animation ends. If a tile fits both ends on the player's
 * turn, both predictions wait in the indicators until one is clicked.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DominoStars.Masters;
using UnityEngine;

namespace DominoStars.Core
{
    public class LineOfPlay : MonoBehaviour
    {
        /// <summary>
        /// Length limit checked against the row counters, where a single adds 2 and a double adds
        /// 1. With the default of 9, singles take the central row through 2, 4, 6, 8 and 10, and
        /// only the tile after that starts to bend.
        /// </summary>
        [SerializeField] private int maxRowSize = 9;
        /// <summary>
        /// Column limit checked the same way; a column of singles runs 2, 4, 6, and the check 6
        /// &lt; 5 then fails, so the next tile ends the column.
        /// </summary>
        [SerializeField] private int maxColumnSize = 5;

        [SerializeField] private PositionGuide positionGuide;

        /// <summary>
        /// The indicators are shown only when a tile fits both ends on the player's turn. Each one
        /// carries its prediction, the tile and the hand, and raises IndicatorClicked when chosen.
        /// </summary>
        [SerializeField] private DominoTilePositionIndicator leftIndicator;
        [SerializeField] private DominoTilePositionIndicator rightIndicator;

        [SerializeField] private CameraController cameraController;

        [SerializeField] private Ease dominoMovementEase;
        [SerializeField] private Ease dominoPlacementEase;

        /// <summary>
        /// Committed state of both ends, replaced by Setup or Restore. Within this class it is
        /// changed only by PlaceFirstDominoTile, ResetTileRowsAndColumnSizes and the two Accept
        /// methods, and it is handed to GameTable on each placement.
        /// </summary>
        public LineOfPlayData LineOfPlayData { get; private set; }

        /// <summary>
        /// Tiles already on the table, in placement order; IsEmpty and the camera framing both
        /// depend on it.
        /// </summary>
        private List<DominoTile> _playedDominoTiles;
        private GameTable _gameTable;

        /// <summary>
        /// The subscriptions follow the component's enabled state, so a disabled line of play
        /// ignores indicator clicks; OnDisable removes the same handlers.
        /// </summary>
        private void OnEnable()
        {
            leftIndicator.IndicatorClicked += HandleLeftIndicatorClicked;
            rightIndicator.IndicatorClicked += HandleRightIndicatorClicked;
        }

        private void OnDisable()
        {
            leftIndicator.IndicatorClicked -= HandleLeftIndicatorClicked;
            rightIndicator.IndicatorClicked -= HandleRightIndicatorClicked;
        }

        /// <summary>
        /// Starts a new round with fresh state whose counters are all zero, no played tiles and
        /// both indicators hidden.
        /// </summary>
        public void Setup(GameTable gameTable)
        {
            _gameTable = gameTable;

            LineOfPlayData = new LineOfPlayData();
            _playedDominoTiles = new List<DominoTile>();
            ResetTileRowsAndColumnSizes();            
            
            leftIndicator.Show(false);
            rightIndicator.Show(false);

            // With no tiles played yet, the zoom is fitted only to the two Vector3.zero
            // placeholders that GetTilePositions appends.
            cameraController.SetZoom(GetTilePositions());
        }
        
        public bool IsEmpty()
        {
            return _playedDominoTiles.Count == 0;
        }

        /// <summary>
        /// Resumes a saved round. The saved LineOfPlayData brings back the edges, directions and
        /// counters, so later predictions continue from where they stopped, and each played tile is
        /// moved to the saved transform of the entry with the same pips.
        /// </summary>
        public void Restore(GameTable gameTable, GameState gameState, List<DominoTile> playedTiles)
        {
            _gameTable = gameTable;

            LineOfPlayData = gameState.LineOfPlayData;
            _playedDominoTiles = playedTiles;
            
            leftIndicator.Show(false);
            rightIndicator.Show(false);

            var tilesInLineOfPlay = gameState.GetTilesInLineOfPlay();
            
            for (var i = 0; i < playedTiles.Count; i++)
            {
                var playedTile = playedTiles[i];
                // Entries are matched on Pips1 and Pips2 in that order. A played tile with no
                // saved entry keeps its current transform and is not shown.
                var tile = tilesInLineOfPlay.FirstOrDefault(t => t.Pips1 == playedTile.Pips1 && t.Pips2 == playedTile.Pips2);

                if (tile != null)
                {
                    playedTile.transform.position = tile.Position;
                    playedTile.transform.rotation = tile.Rotation;
                    playedTile.Show(true);
                }
            }
            
            cameraController.SetZoom(GetTilePositions());
        }

        /// <summary>
        /// An empty line takes the tile as its first. A tile fitting both ends needs a choice.
        /// Otherwise the one matching end is used, with the left end checked first. If neither end
        /// matches, nothing is placed and GameTable gets no DominoTilePlaced call.
        /// </summary>
        public void PlaceNextDominoTile(DominoTile dominoTile, Hand hand, bool isPlayersTurn)
        {
            if (IsEmpty())
            {
                PlaceFirstDominoTile(dominoTile, hand);
                return;
            }

            // Both predictions are built from the same committed state. Only the one that is later
            // accepted is written back, and the other is simply dropped.
            if (DoPipsMatchLeftEdge(dominoTile) && DoPipsMatchRightEdge(dominoTile))
            {
                var leftPlacementPredictionData = PredictDominoPlacementToLeftEdge(dominoTile);
                var rightPlacementPredictionData = PredictDominoPlacementToRightEdge(dominoTile);

                // Nothing is placed for the player here; placement happens later in the indicator
                // click handlers.
                if (isPlayersTurn) //player has to make a decision
                {
                    //set left indicator
                    leftIndicator.Setup(leftPlacementPredictionData, dominoTile, hand);
                    leftIndicator.Show(true);
                    leftIndicator.transform.position = leftPlacementPredictionData.PlacementData.Position;
                    // Each indicator is placed and turned exactly as the tile would be, using the
                    // prediction's position and Pips1 direction.
                    leftIndicator.SetRotation(leftPlacementPredictionData.PlacementData.Pips1Direction);

                    //set right indicator
                    rightIndicator.Setup(rightPlacementPredictionData, dominoTile, hand);
                    rightIndicator.Show(true);
                    rightIndicator.transform.position = rightPlacementPredictionData.PlacementData.Position;
                    rightIndicator.SetRotation(rightPlacementPredictionData.PlacementData.Pips1Direction);

                    // The camera frames the played tiles together with both indicator positions,
                    // so both choices are visible.
                    cameraController.SetZoom(GetTilePositions(leftIndicator.transform.position, rightIndicator.transform.position));
                }
                else //randomly pick a choice
                {
                    // Random.Range with ints excludes its maximum, so 5 of the 10 values (0 to 4)
                    // pick the left end, an even split.
                    if (Random.Range(0, 10) < 5)
                    {
                        AcceptPredictionForLeftEdge(leftPlacementPredictionData, dominoTile, hand);
                    }
                    else
                    {
                        AcceptPredictionForRightEdge(rightPlacementPredictionData, dominoTile, hand);
                    }
                }
                
                return;
            }

            // A tile that matches both ends never reaches this point; for the rest, the left end
            // is tried first.
            if (DoPipsMatchLeftEdge(dominoTile))
            {
                var predictionData = PredictDominoPlacementToLeftEdge(dominoTile);
                AcceptPredictionForLeftEdge(predictionData, dominoTile, hand);
            }
            else if (DoPipsMatchRightEdge(dominoTile))
            {
                var predictionData = PredictDominoPlacementToRightEdge(dominoTile);
                AcceptPredictionForRightEdge(predictionData, dominoTile, hand);
            }
        }

        /// <summary>
        /// Commits the prediction stored in the clicked indicator; it was computed when the
        /// indicators were shown. Both indicators are hidden because the other choice no longer
        /// applies once one end has taken the tile.
        /// </summary>
        private void HandleLeftIndicatorClicked(object sender, IndicatorClickedEventArgs e)
        {            
            AcceptPredictionForLeftEdge(e.PredictionData, e.DominoTile, e.Hand);

            leftIndicator.Show(false);
            rightIndicator.Show(false);
        }

        private void HandleRightIndicatorClicked(object sender, IndicatorClickedEventArgs e)
        {                        
            AcceptPredictionForRightEdge(e.PredictionData, e.DominoTile, e.Hand);

            leftIndicator.Show(false);
            rightIndicator.Show(false);
        }

        private bool DoPipsMatchLeftEdge(DominoTile tileToCheck)
        {
            // A tile fits an end when either of its pips equals that end's FreePips; for example,
            // a free 4 accepts (2,4) and (4,6).
            return LineOfPlayData.leftEdgeDominoPlacementData.FreePips == tileToCheck.Pips1 || LineOfPlayData.leftEdgeDominoPlacementData.FreePips == tileToCheck.Pips2;
        }

        private bool DoPipsMatchRightEdge(DominoTile tileToCheck)
        {
            return LineOfPlayData.rightEdgeDominoPlacementData.FreePips == tileToCheck.Pips1 || LineOfPlayData.rightEdgeDominoPlacementData.FreePips == tileToCheck.Pips2;
        }

        /// <summary>
        /// The first tile becomes both edges at this component's position. A double stands Up and
        /// exposes its one value on both ends. A single lies with Pips1Direction Left, exposing
        /// Pips1 to the left end and Pips2 to the right, so (2,5) leaves 2 free on the left and 5
        /// on the right. The central row counter becomes 2, or 1 for a double.
        /// </summary>
        private void PlaceFirstDominoTile(DominoTile dominoTile, Hand hand)
        {
            if (dominoTile.IsDouble)
            {
                LineOfPlayData.leftEdgeDominoPlacementData = new DominoPlacementData
                {
                    Pips1 = dominoTile.Pips1,
                    Pips2 = dominoTile.Pips2,
                    Position  = transform.position,
                    Pips1Direction = DominoPipsDirection.Up,
                    FreePips = dominoTile.Pips1
                };

                LineOfPlayData.rightEdgeDominoPlacementData = new DominoPlacementData
                {
                    Pips1 = dominoTile.Pips1,
                    Pips2 = dominoTile.Pips2,
                    Position = transform.position,
                    Pips1Direction = DominoPipsDirection.Up,
                    FreePips = dominoTile.Pips1
                };
            }
            else
            {
                LineOfPlayData.leftEdgeDominoPlacementData = new DominoPlacementData
                {
                    Pips1 = dominoTile.Pips1,
                    Pips2 = dominoTile.Pips2,
                    Position = transform.position,
                    Pips1Direction = DominoPipsDirection.Left,
                    FreePips = dominoTile.Pips1
                };

                LineOfPlayData.rightEdgeDominoPlacementData = new DominoPlacementData
                {
                    Pips1 = dominoTile.Pips1,
                    Pips2 = dominoTile.Pips2,
                    Position = transform.position,
                    Pips1Direction = DominoPipsDirection.Left,
                    FreePips = dominoTile.Pips2
                };
            }

            // Both ends start by continuing straight along the central row, outward in opposite
            // directions.
            LineOfPlayData.nextLeftTileDirection = TileToTileDirection.LeftToLeft;
            LineOfPlayData.nextRightTileDirection = TileToTileDirection.RightToRight;

            IncreaseTileRowOrColumnSize(ref LineOfPlayData.centralRowSize, dominoTile.IsDouble);

            // The tile animates to the left edge's placement; both edges hold the same position
            // here.
            MoveDominoToPosition(dominoTile, LineOfPlayData.leftEdgeDominoPlacementData, hand);
        }

        /// <summary>
        /// Works on a copy of the right end's counters and direction and only reads LineOfPlayData.
        /// While the central counter is under maxRowSize, every tile lengthens the central row.
        /// After that the right end snakes downward. With the defaults and only singles it turns
        /// down with column 2, continues to 4 and 6, turns left with row 2, runs the row to 10,
        /// turns down again, goes down to 6, turns right and runs right, then repeats.
        /// </summary>
        private DominoPlacementPredictionData PredictDominoPlacementToRightEdge(DominoTile dominoTile)
        {
            var predictionData = new DominoPlacementPredictionData
            {
                CentralRowSize = LineOfPlayData.centralRowSize,
                EdgeRowSize = LineOfPlayData.rightEdgeRowSize,
                EdgeLeftColumnSize = LineOfPlayData.rightEdgeLeftColumnSize,
                EdgeRightColumnSize = LineOfPlayData.rightEdgeRightColumnSize,
                NextTileDirection = LineOfPlayData.nextRightTileDirection
            };

            // Both ends share this counter, so tiles added at either side use up the same central
            // length.
            if (predictionData.CentralRowSize < maxRowSize)
            {
                IncreaseTileRowOrColumnSize(ref predictionData.CentralRowSize, dominoTile.IsDouble);
            }
            else
            {
                if (predictionData.NextTileDirection == TileToTileDirection.RightToRight)
                {
                    // A row counter of 0 in RightToRight means the end is still on the now full
                    // central row. A single turns down here, while a double adds one more unit to
                    // the central row.
                    if (predictionData.EdgeRowSize == 0)
                    {
                        if (dominoTile.IsDouble)
                        {
                            IncreaseTileRowOrColumnSize(ref predictionData.CentralRowSize, dominoTile.IsDouble);
                        }
                        else
                        {
                            predictionData.NextTileDirection = TileToTileDirection.RightToDown;
                            IncreaseTileRowOrColumnSize(ref predictionData.EdgeRightColumnSize, dominoTile.IsDouble);
                        }
                    }
                    else if (predictionData.EdgeRowSize < maxRowSize)
                    {
                        // The row has room, so the tile continues rightward.
                        IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                    }
                    else
                    {
                        // A full rightward row turns down for doubles and singles alike. The row
                        // counter is reset so the next row starts counting from its own turn.
                        predictionData.NextTileDirection = TileToTileDirection.RightToDown;
                        IncreaseTileRowOrColumnSize(ref predictionData.EdgeRightColumnSize, dominoTile.IsDouble);
                        predictionData.EdgeRowSize = 0;
                    }
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.RightToDown)
                {
                    // The turning tile already started the column, and the next tile continues
                    // straight down.
                    predictionData.NextTileDirection = TileToTileDirection.DownToDown;
                    IncreaseTileRowOrColumnSize(ref predictionData.EdgeRightColumnSize, dominoTile.IsDouble);
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.DownToDown)
                {
                    // The right column counter is nonzero only on a column reached from a
                    // rightward row. Otherwise the column came from a leftward row and its length
                    // sits in the left column counter.
                    if (predictionData.EdgeRightColumnSize > 0)
                    {
                        if (predictionData.EdgeRightColumnSize < maxColumnSize)
                        {
                            IncreaseTileRowOrColumnSize(ref predictionData.EdgeRightColumnSize, dominoTile.IsDouble);
                        }
                        else
                        {
                            // At the column limit a double keeps the column going; only a single
                            // turns left.
                            if (dominoTile.IsDouble)
                            {
                                IncreaseTileRowOrColumnSize(ref predictionData.EdgeRightColumnSize, dominoTile.IsDouble);
                            }
                            else
                            {
                                // Turning left starts a new row at 2 and clears the column counter
                                // for the next descent.
                                predictionData.NextTileDirection = TileToTileDirection.DownToLeft;
                                IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                                predictionData.EdgeRightColumnSize = 0;
                            }
                        }
                    }
                    else if (LineOfPlayData.rightEdgeLeftColumnSize > 0)
                    {
                        if (predictionData.EdgeLeftColumnSize < maxColumnSize)
                        {
                            IncreaseTileRowOrColumnSize(ref predictionData.EdgeLeftColumnSize, dominoTile.IsDouble);
                        }
                        else
                        {
                            // When a column reached from a leftward row is full, any tile turns
                            // right.
                            predictionData.NextTileDirection = TileToTileDirection.DownToRight;
                            IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                            predictionData.EdgeLeftColumnSize = 0;
                        }
                    }
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.DownToRight)
                {
                    // Each turn tile is followed by one step in the new direction, which settles
                    // the end into RightToRight or LeftToLeft.
                    predictionData.NextTileDirection = TileToTileDirection.RightToRight;
                    IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.DownToLeft)
                {
                    predictionData.NextTileDirection = TileToTileDirection.LeftToLeft;
                    IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.LeftToLeft)
                {
                    // On a leftward row the limit applies to doubles as well as singles.
                    if (predictionData.EdgeRowSize < maxRowSize)
                    {
                        IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                    }
                    else
                    {
                        // A full leftward row turns down, and this column is counted in the left
                        // column counter.
                        predictionData.NextTileDirection = TileToTileDirection.LeftToDown;
                        IncreaseTileRowOrColumnSize(ref predictionData.EdgeLeftColumnSize, dominoTile.IsDouble);
                        predictionData.EdgeRowSize = 0;
                    }
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.LeftToDown)
                {
                    predictionData.NextTileDirection = TileToTileDirection.DownToDown;
                    IncreaseTileRowOrColumnSize(ref predictionData.EdgeLeftColumnSize, dominoTile.IsDouble);
                }
            }
            
            // The new position comes from the right end's previous placement and the possibly
            // changed direction; the counters only steer NextTileDirection.
            predictionData.PlacementData = GetPlacementDataForNextTile(LineOfPlayData.rightEdgeDominoPlacementData, dominoTile, predictionData.NextTileDirection);
            return predictionData;
        }

        /// <summary>
        /// Mirrors the right-end prediction for the left end. The line leaves the central row
        /// heading left and snakes upward, using Up in place of Down. Each column counter is named
        /// for the direction of the row it was reached from. Like its twin, this method only reads
        /// LineOfPlayData.
        /// </summary>
        private DominoPlacementPredictionData PredictDominoPlacementToLeftEdge(DominoTile dominoTile)
        {
            var predictionData = new DominoPlacementPredictionData
            {
                CentralRowSize = LineOfPlayData.centralRowSize,
                EdgeRowSize = LineOfPlayData.leftEdgeRowSize,
                EdgeLeftColumnSize = LineOfPlayData.leftEdgeLeftColumnSize,
                EdgeRightColumnSize = LineOfPlayData.leftEdgeRightColumnSize,
                NextTileDirection = LineOfPlayData.nextLeftTileDirection
            };

            if (predictionData.CentralRowSize < maxRowSize)
            {
                IncreaseTileRowOrColumnSize(ref predictionData.CentralRowSize, dominoTile.IsDouble);
            }
            else
            {
                if (predictionData.NextTileDirection == TileToTileDirection.LeftToLeft)
                {
                    // This uses the same bend rule as the right end: the first single past a full
                    // central row turns up, and a double lengthens the central row by one.
                    if (predictionData.EdgeRowSize == 0)
                    {
                        if (dominoTile.IsDouble)
                        {
                            IncreaseTileRowOrColumnSize(ref predictionData.CentralRowSize, dominoTile.IsDouble);
                        }
                        else
                        {
                            predictionData.NextTileDirection = TileToTileDirection.LeftToUp;
                            IncreaseTileRowOrColumnSize(ref predictionData.EdgeLeftColumnSize, dominoTile.IsDouble);
                        }
                    }
                    else if (predictionData.EdgeRowSize < maxRowSize)
                    {
                        IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                    }
                    else
                    {
                        // A full leftward row turns up and resets the row counter.
                        predictionData.NextTileDirection = TileToTileDirection.LeftToUp;
                        IncreaseTileRowOrColumnSize(ref predictionData.EdgeLeftColumnSize, dominoTile.IsDouble);
                        predictionData.EdgeRowSize = 0;
                    }
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.LeftToUp)
                {
                    predictionData.NextTileDirection = TileToTileDirection.UpToUp;
                    IncreaseTileRowOrColumnSize(ref predictionData.EdgeLeftColumnSize, dominoTile.IsDouble);
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.UpToUp)
                {
                    // A nonzero left column counter marks a column reached from a leftward row. At
                    // its limit a double continues up and a single turns right.
                    if (predictionData.EdgeLeftColumnSize > 0)
                    {
                        if (predictionData.EdgeLeftColumnSize < maxColumnSize)
                        {
                            IncreaseTileRowOrColumnSize(ref predictionData.EdgeLeftColumnSize, dominoTile.IsDouble);
                        }
                        else
                        {
                            if (dominoTile.IsDouble)
                            {
                                IncreaseTileRowOrColumnSize(ref predictionData.EdgeLeftColumnSize, dominoTile.IsDouble);
                            }
                            else
                            {
                                predictionData.NextTileDirection = TileToTileDirection.UpToRight;
                                IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                                predictionData.EdgeLeftColumnSize = 0;
                            }
                        }
                    }
                    else if (predictionData.EdgeRightColumnSize > 0)
                    {
                        // For a column reached from a rightward row, any tile turns left at the
                        // limit.
                        if (predictionData.EdgeRightColumnSize < maxColumnSize)
                        {
                            IncreaseTileRowOrColumnSize(ref predictionData.EdgeRightColumnSize, dominoTile.IsDouble);
                        }
                        else
                        {
                            predictionData.NextTileDirection = TileToTileDirection.UpToLeft;
                            IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                            predictionData.EdgeRightColumnSize = 0;
                        }
                    }
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.UpToLeft)
                {
                    predictionData.NextTileDirection = TileToTileDirection.LeftToLeft;
                    IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.UpToRight)
                {
                    predictionData.NextTileDirection = TileToTileDirection.RightToRight;
                    IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.RightToRight)
                {
                    if (predictionData.EdgeRowSize < maxRowSize)
                    {
                        IncreaseTileRowOrColumnSize(ref predictionData.EdgeRowSize, dominoTile.IsDouble);
                    }
                    else
                    {
                        // A full rightward row turns up, and that column is counted in the right
                        // column counter.
                        predictionData.NextTileDirection = TileToTileDirection.RightToUp;
                        IncreaseTileRowOrColumnSize(ref predictionData.EdgeRightColumnSize, dominoTile.IsDouble);
                        predictionData.EdgeRowSize = 0;
                    }
                }
                else if (predictionData.NextTileDirection == TileToTileDirection.RightToUp)
                {
                    predictionData.NextTileDirection = TileToTileDirection.UpToUp;
                    IncreaseTileRowOrColumnSize(ref predictionData.EdgeRightColumnSize, dominoTile.IsDouble);
                }
            }

            // The new position is based on the left end's current tile.
            predictionData.PlacementData = GetPlacementDataForNextTile(LineOfPlayData.leftEdgeDominoPlacementData, dominoTile, predictionData.NextTileDirection);
            return predictionData;
        }

        /// <summary>
        /// Zeros every length counter of both ends; the directions and edge placements are left
        /// unchanged.
        /// </summary>
        private void ResetTileRowsAndColumnSizes()
        {
            LineOfPlayData.centralRowSize = 0;

            LineOfPlayData.leftEdgeLeftColumnSize = 0;
            LineOfPlayData.leftEdgeRightColumnSize = 0;
            LineOfPlayData.leftEdgeRowSize = 0;

            LineOfPlayData.rightEdgeRightColumnSize = 0;
            LineOfPlayData.rightEdgeLeftColumnSize = 0;
            LineOfPlayData.rightEdgeRowSize = 0;
        }

        /// <summary>
        /// A double counts as one unit of length and any other tile as two, so a counter at 8
        /// becomes 9 for a double and 10 for a single.
        /// </summary>
        private static void IncreaseTileRowOrColumnSize(ref int tileRowOrColumnSize, bool isDominoDouble)
        {
            if (isDominoDouble)
            {
                tileRowOrColumnSize++;
            }
            else
            {
                tileRowOrColumnSize += 2;
            }            
        }

        /// <summary>
        /// Commits a right-end prediction: the shared central counter, the right end's counters and
        /// direction, and its new edge tile. This must happen before MoveDominoToPosition, which
        /// saves LineOfPlayData straight away.
        /// </summary>
        private void AcceptPredictionForRightEdge(DominoPlacementPredictionData predictionData, DominoTile dominoTile, Hand hand)
        {
            LineOfPlayData.centralRowSize = predictionData.CentralRowSize;

            LineOfPlayData.rightEdgeRowSize = predictionData.EdgeRowSize;
            LineOfPlayData.rightEdgeLeftColumnSize = predictionData.EdgeLeftColumnSize;
            LineOfPlayData.rightEdgeRightColumnSize = predictionData.EdgeRightColumnSize;

            LineOfPlayData.nextRightTileDirection = predictionData.NextTileDirection;
            LineOfPlayData.rightEdgeDominoPlacementData = predictionData.PlacementData;

            MoveDominoToPosition(dominoTile, predictionData.PlacementData, hand);
        }

        /// <summary>
        /// Makes the same commit for the left end; apart from the shared central counter, the right
        /// end's fields stay untouched.
        /// </summary>
        private void AcceptPredictionForLeftEdge(DominoPlacementPredictionData predictionData, DominoTile dominoTile, Hand hand)
        {
            LineOfPlayData.centralRowSize = predictionData.CentralRowSize;

            LineOfPlayData.leftEdgeRowSize = predictionData.EdgeRowSize;
            LineOfPlayData.leftEdgeLeftColumnSize = predictionData.EdgeLeftColumnSize;
            LineOfPlayData.leftEdgeRightColumnSize = predictionData.EdgeRightColumnSize;

            LineOfPlayData.nextLeftTileDirection = predictionData.NextTileDirection;
            LineOfPlayData.leftEdgeDominoPlacementData = predictionData.PlacementData;

            MoveDominoToPosition(dominoTile, predictionData.PlacementData, hand);
        }

        /// <summary>
        /// Animates a tile from the hand into place and then hands control back to the table. The
        /// start position is read before RemoveTile because the hand's UpdateHand may change
        /// LastInteractedDominoPosition, as OpponentHand does. The sequence lifts the tile to 0.2
        /// above the target while rotating, then drops it and scales it from 1.2 back to 1, for
        /// 0.55 seconds in total.
        /// </summary>
        private void MoveDominoToPosition(DominoTile dominoTile, DominoPlacementData dominoPlacementData, Hand hand)
        {
            dominoTile.transform.position = hand.LastInteractedDominoPosition;
            dominoTile.Show(true);

            hand.RemoveTile(dominoTile);
            // The tile is recorded as played at once, before the animation finishes.
            _playedDominoTiles.Add(dominoTile);
            
            dominoTile.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            var rot = dominoTile.GetTargetRotationByPips1(dominoPlacementData.Pips1Direction);
            var intermediateTargetPos = new Vector3(dominoPlacementData.Position.x, dominoPlacementData.Position.y + .2f, dominoPlacementData.Position.z);
            
            SoundMaster.Instance.PlayTilesMatch();

            var sequence = DOTween.Sequence();
            sequence.Append(dominoTile.transform.DOMove(intermediateTargetPos, .35f).SetEase(dominoMovementEase));
            sequence.Join(dominoTile.transform.DORotateQuaternion(rot, .25f));
            sequence.Append(dominoTile.transform.DOMove(dominoPlacementData.Position, .2f).SetEase(dominoPlacementEase));
            sequence.Join(dominoTile.transform.DOScale(Vector3.one, .2f));
            // Only after the tile lands does it switch to its played state, the camera refit to
            // the final positions and GameTable learn that the move is done.
            sequence.OnComplete(() =>
            {                
                dominoTile.SetPlayedState();
                cameraController.SetZoom(GetTilePositions());

                _gameTable.DominoTilePlaced(hand);
            });

            // Saving runs immediately rather than in OnComplete, so the stored state includes this
            // tile while it is still moving.
            _gameTable.SaveLineOfPlayTile(LineOfPlayData, dominoTile.Pips1, dominoTile.Pips2, dominoPlacementData.Position, rot);
        }

        /// <summary>
        /// This form passes Vector3.zero for both indicator slots.
        /// </summary>
        private List<Vector3> GetTilePositions()
        {
            return GetTilePositions(Vector3.zero, Vector3.zero);
        }

        /// <summary>
        /// Collects the positions of all played tiles followed by the two indicator positions, for
        /// the camera to fit.
        /// </summary>
        private List<Vector3> GetTilePositions(Vector3 leftIndicatorPosition, Vector3 rightIndicatorPosition)
        {
            var tilePositions = new List<Vector3>();

            for (var i = 0; i < _playedDominoTiles.Count; i++)
            {
                tilePositions.Add(_playedDominoTiles[i].transform.position);
            }

            tilePositions.Add(leftIndicatorPosition);
            tilePositions.Add(rightIndicatorPosition);

            return tilePositions;
        }

        /// <summary>
        /// Builds the placement for a tile next to an end's current tile. The new free pip is
        /// whichever of the tile's pips did not match. With a free 3, tile (3,5) and tile (5,3)
        /// both leave 5 free, and a double (3,3) leaves 3. The position is the previous position
        /// plus an offset from positionGuide, and the orientation also depends on whether Pips1 is
        /// the matching side.
        /// </summary>
        private DominoPlacementData GetPlacementDataForNextTile(DominoPlacementData prevDominoPlacementData, DominoTile dominoTileToPlace, TileToTileDirection nextTileDirection)
        {
            var nextDominoPlacementData = new DominoPlacementData
            {
                Pips1 = dominoTileToPlace.Pips1,
                Pips2 = dominoTileToPlace.Pips2
            };

            var isPips1Matching = prevDominoPlacementData.FreePips == dominoTileToPlace.Pips1;
            nextDominoPlacementData.FreePips = isPips1Matching ? dominoTileToPlace.Pips2 : dominoTileToPlace.Pips1;

            // The three local functions differ only in the TileTypeToTileType value they pass to
            // positionGuide.
            void SingleToSingle()
            {
                nextDominoPlacementData.Position = prevDominoPlacementData.Position + positionGuide.GetRelativePositionForNextTile(nextTileDirection, TileTypeToTileType.SingleToSingle);
                nextDominoPlacementData.Pips1Direction = positionGuide.GetMatchingPips1DirectionForTile(nextTileDirection, TileTypeToTileType.SingleToSingle, isPips1Matching);
            }

            void DoubleToSingle()
            {
                nextDominoPlacementData.Position = prevDominoPlacementData.Position + positionGuide.GetRelativePositionForNextTile(nextTileDirection, TileTypeToTileType.DoubleToSingle);
                nextDominoPlacementData.Pips1Direction = positionGuide.GetMatchingPips1DirectionForTile(nextTileDirection, TileTypeToTileType.DoubleToSingle, isPips1Matching);
            }

            void SingleToDouble()
            {
                nextDominoPlacementData.Position = prevDominoPlacementData.Position + positionGuide.GetRelativePositionForNextTile(nextTileDirection, TileTypeToTileType.SingleToDouble);
                nextDominoPlacementData.Pips1Direction = positionGuide.GetMatchingPips1DirectionForTile(nextTileDirection, TileTypeToTileType.SingleToDouble, isPips1Matching);
            }

            // A single after a single uses SingleToSingle, and a double after a single uses
            // DoubleToSingle. Any tile after a double uses SingleToDouble.
            if (!prevDominoPlacementData.IsDouble)
            {
                if (!dominoTileToPlace.IsDouble)
                {
                    SingleToSingle();
                }
                else
                {
                    DoubleToSingle();
                }
            }
            else
            {                
                SingleToDouble();
            }

            return nextDominoPlacementData;
        }
    }
}
