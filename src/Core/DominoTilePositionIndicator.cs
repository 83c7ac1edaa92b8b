/*
 * A clickable board marker for one possible tile placement. Setup stores the prediction, tile and
 * hand. SetRotation turns the marker to suit the pips direction, and Show toggles its GameObject.
 * A pointer press raises IndicatorClicked with the stored values, so Setup should run before the
 * marker can be clicked.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DominoStars.Core
{
    public class DominoTilePositionIndicator : MonoBehaviour, IPointerDownHandler
    {
        public event EventHandler<IndicatorClickedEventArgs> IndicatorClicked;

        private DominoPlacementPredictionData _predictionData;
        private DominoTile _dominoTile;
        private Hand _hand;
        
        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }

        public void Setup(DominoPlacementPredictionData predictionData, DominoTile dominoTile, Hand hand)
        {
            _predictionData = predictionData;
            _dominoTile = dominoTile;
            _hand = hand;
        }

        /// <summary>
        /// Up and Down keep zero rotation, and Left and Right turn 90 degrees about z. Any other
        /// value leaves the current rotation as it is.
        /// </summary>
        public void SetRotation(DominoPipsDirection pipsDirection)
        {
            switch(pipsDirection)
            {
                case DominoPipsDirection.Up:
                case DominoPipsDirection.Down:
                    transform.rotation = Quaternion.Euler(0, 0, 0f);
                    break;
                case DominoPipsDirection.Right:
                case DominoPipsDirection.Left:
                    transform.rotation = Quaternion.Euler(0, 0, 90);
                    break;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // The null-conditional call means a press with no subscribers does nothing.
            IndicatorClicked?.Invoke(this, new IndicatorClickedEventArgs(_predictionData, _dominoTile, _hand));
        }
    }
}
