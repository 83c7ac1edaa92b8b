using DominoStars.Core;
using DominoStars.Masters;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// A face-down tile of the boneyard popup that the player can draw.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class BoneyardDomino : MonoBehaviour
    {
        [SerializeField] private Image imgTile;
        [SerializeField] private BoneyardPopup boneyardPopup;

        private Button _button;
        private DominoTile _tile;
        /// <summary>
        /// Kept apart from the object's state, since the popup sets up and counts its tiles while
        /// it is hidden.
        /// </summary>
        private bool _isVisible;

        private void OnEnable()
        {
            if (_button == null)
            {
                _button = GetComponent<Button>();
            }

            _button.onClick.AddListener(Button_Click);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveAllListeners();
        }

        public void Setup(DominoTile tile)
        {
            _tile = tile;
            imgTile.sprite = DatabaseMaster.Instance.GetDominoTileBackSprite();
            _isVisible = true;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            _isVisible = false;
            gameObject.SetActive(false);
        }

        public bool IsVisible()
        {
            return _isVisible;
        }

        public DominoTile GetDominoTile()
        {
            return _tile;
        }

        /// <summary>
        /// The tile is hidden first, so the table already counts it as drawn.
        /// </summary>
        private void Button_Click()
        {
            Hide();
            boneyardPopup.DominoTileClicked(_tile);
        }
    }
}
