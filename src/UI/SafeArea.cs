using UnityEngine;

/*
 * Objects with this component will be constrained to safe area.
 */
namespace DominoStars.UI
{
    /// <summary>
    /// Needs a RectTransform on the same GameObject.
    /// </summary>
    public class SafeArea : MonoBehaviour
    {
        // Rect transform of our GameObject.
        private RectTransform _rectTransform;
        // Accessed safe area of a screen.
        private Rect _safeArea;
        // Boundaries of our object.
        private Vector2 _minAnchor;
        private Vector2 _maxAnchor;
        
        /// <summary>
        /// Anchors are computed once here, so a later rotation or safe-area change is not applied.
        /// </summary>
        void Start ()
        {
            // Initialisation.
            _rectTransform = GetComponent<RectTransform>();
            _safeArea = Screen.safeArea;
            CalculateAnchors();
        }

        /*
         * We take measurements of safe area of device and apply to our GameObject Rect Transform.
         */
        private void CalculateAnchors()
        {
            // Converts safe-area pixels to 0..1 anchors. A 1080x2340 screen with safe y 90 and
            // height 2160 gives anchor y from about 0.038 to about 0.962.
            _minAnchor = _safeArea.position;
            _maxAnchor = _minAnchor + _safeArea.size;

            _minAnchor.x /= Screen.width;
            _minAnchor.y /= Screen.height;
            _maxAnchor.x /= Screen.width;
            _maxAnchor.y /= Screen.height;

            _rectTransform.anchorMin = _minAnchor;
            _rectTransform.anchorMax = _maxAnchor;
        }
    }
}
