/*
 * Each time it is enabled, stretches its RectTransform to cover the whole screen in canvas units
 * by dividing pixel size by the canvas scale factor, e.g. 1080×1920 at scale 2 gives 540×960, and
 * moves it to the canvas position.
 */
using UnityEngine;

namespace DominoStars.UI
{
    public class InteractionBlocker : MonoBehaviour
    {
        [SerializeField]
        private Canvas canvas;

        private RectTransform _rectTransform;

        private void OnEnable()
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }

            _rectTransform.sizeDelta = new Vector2(Screen.width / canvas.scaleFactor, Screen.height / canvas.scaleFactor);
            _rectTransform.position = canvas.transform.localPosition;
        }
    }
}
