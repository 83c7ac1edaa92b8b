using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

namespace DominoStars.Core
{
    /// <summary>
    /// Keeps all played tiles in view by centring a follow target and easing the orthographic size.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        [SerializeField] Camera mainCamera;
        
        [SerializeField] CinemachineVirtualCamera mainVirtualCamera;

        [SerializeField] GameObject cameraTarget;
        
        [SerializeField] float marginX;
        [SerializeField] float marginY;

        [Header("Zoom Settings")]
        
        [SerializeField] float minOrthographicSize = 10f;
        
        [SerializeField] float zoomSpeed = 1f;
        
        Vector2 _lineOfPlaySize;
        float _lineOfPlayRatio;
        Rect _tilesBoundingBox;

        /// <summary>
        /// Re-eased every frame toward the last bounding box, so zoom keeps moving after SetZoom.
        /// </summary>
        void LateUpdate()
        {                                    
            mainVirtualCamera.m_Lens.OrthographicSize = CalculateOrthographicSize(_tilesBoundingBox);                        
        }

        
        /// <summary>
        /// Expects world positions; an empty list leaves the box infinite.
        /// </summary>
        public void SetZoom(List<Vector3> tilePositions)
        {                        
            _tilesBoundingBox = CalculateTilesBoundingBox(tilePositions);
            cameraTarget.transform.position = CalculateCameraTargetPosition(_tilesBoundingBox);
        }

        // Calculate the bounding box that contains all tiles
        Rect CalculateTilesBoundingBox(List<Vector3> tilePositions)
        {
            float minX = float.PositiveInfinity;
            float maxX = float.NegativeInfinity;
            float minY = float.PositiveInfinity;
            float maxY = float.NegativeInfinity;

            foreach (Vector3 position in tilePositions)
            {
                minX = Mathf.Min(minX, position.x);
                minY = Mathf.Min(minY, position.y);
                maxX = Mathf.Max(maxX, position.x);
                maxY = Mathf.Max(maxY, position.y);
            }

            // MinMaxRect gets yMax as its yMin, so height is negative; later code uses Abs.
            return Rect.MinMaxRect(minX - marginX, maxY + marginY, maxX + marginX, minY - marginY);
        }

        // Centers the camera by placing it at the center of the boundingBox.
        Vector3 CalculateCameraTargetPosition(Rect boundingBox)
        {
            // Z is zeroed so the target stays on the table plane.
            Vector2 boundingBoxCenter = boundingBox.center;
            return new Vector3(boundingBoxCenter.x, boundingBoxCenter.y, 0f);
        }

        // Calculate the orthographic size of the camera based on the bounding box of the tiles
        float CalculateOrthographicSize(Rect boundingBox)
        {
            float orthographicSize;

            Vector3 topRight = new Vector3(boundingBox.x + boundingBox.width, boundingBox.y, 0f);
            // Compares where the corner lands on screen to decide which side limits the fit.
            Vector3 topRightAsViewport = mainCamera.WorldToViewportPoint(topRight);

            if (topRightAsViewport.x >= topRightAsViewport.y)
            {
                // Width-bound: with width 40 and aspect 2, size is 40 / 2 / 2 = 10.
                orthographicSize = Mathf.Abs(boundingBox.width) / mainVirtualCamera.m_Lens.Aspect / 2f;
            }

            else
            {
                // Height-bound: size is half the box height.
                orthographicSize = Mathf.Abs(boundingBox.height) / 2;
            }

            // 28 means that follow up tiles start appearing outside screen bounds => add extra orthographic size (workaround)
            if (orthographicSize > 28f)            
                orthographicSize += 2f;

            // Keep the orthographic size at or above the minimum and smoothly transition to the new value
            return Mathf.Clamp(
                Mathf.Lerp(mainVirtualCamera.m_Lens.OrthographicSize, orthographicSize, Time.deltaTime * zoomSpeed),
                minOrthographicSize,
                float.PositiveInfinity);
        }
    }
}
