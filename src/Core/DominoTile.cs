/*
 * Holds one tile's pip values and sprite, copied from a tile data asset by Setup. It moves the
 * sprite's sorting order from the in-hand value to the played value once the tile is played. Show
 * toggles only the sprite's GameObject, not the tile object itself. The rotation helper turns a
 * pip direction into a rotation about the z axis.
 */
using DominoStars.Databases;
using UnityEngine;

namespace DominoStars.Core
{
    public class DominoTile : MonoBehaviour
    {
        public int Pips1 { get; private set; }
        public int Pips2 { get; private set; }
        public bool IsDouble { get { return Pips1 == Pips2; } }

        [SerializeField] SpriteRenderer spriteRenderer;
        [SerializeField] int defaultSortingOrder = 50;                          // in hand
        /// <summary>
        /// Lower than defaultSortingOrder (45 against 50 by default), so a played tile draws
        /// beneath tiles still in hand on the same sorting layer.
        /// </summary>
        [SerializeField] int playedSortingOrder = 45;

        public void Setup(DominoTileData tileData)
        {
            Pips1 = tileData.pips1;
            Pips2 = tileData.pips2;
            spriteRenderer.sprite = tileData.sprite;
            spriteRenderer.sortingOrder = defaultSortingOrder;
        }

        public void Show(bool show)
        {
            spriteRenderer.gameObject.SetActive(show);
        }
        
        public void SetPlayedState()
        {
            spriteRenderer.sortingOrder = playedSortingOrder;
        }

        // Pips direction is the direction of pips2 in relation to pips1
        public Quaternion GetTargetRotationByPips1(DominoPipsDirection pipsDirection)
        {
            // A direction outside the four cases keeps this identity rotation; Right is -90
            // degrees about z and Left is +90.
            Quaternion angleToRotate = Quaternion.identity;

            switch (pipsDirection)
            {
                case DominoPipsDirection.Up:
                    angleToRotate = Quaternion.Euler(0f, 0f, 0f);
                    break;

                case DominoPipsDirection.Down:
                    angleToRotate = Quaternion.Euler(0f, 0f, -180f);
                    break;

                case DominoPipsDirection.Left:
                    angleToRotate = Quaternion.Euler(0f, 0f, 90f);
                    break;

                case DominoPipsDirection.Right:
                    angleToRotate = Quaternion.Euler(0f, 0f, -90f);
                    break;
            }

            return angleToRotate;
        }

        
    }
}
