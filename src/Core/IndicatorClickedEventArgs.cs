/*
 * Event data bundling a placement prediction, a tile and a hand, set once in the constructor and
 * read-only afterwards.
 */
using System;

namespace DominoStars.Core
{
    public class IndicatorClickedEventArgs : EventArgs
    {
        public readonly DominoPlacementPredictionData PredictionData;
        public readonly DominoTile DominoTile;
        public readonly Hand Hand;

        public IndicatorClickedEventArgs(DominoPlacementPredictionData predictionData, DominoTile dominoTile, Hand hand)
        {
            PredictionData = predictionData;
            DominoTile = dominoTile;
            Hand = hand;
        }
    }
}
