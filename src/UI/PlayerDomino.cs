/*
 * A button for one domino tile in the player's hand. Setup binds it to the owning PlayerHand and a
 * DominoTile and shows the matching sprite from DatabaseMaster. A click, when the button is
 * interactable and a tile is bound, disables the whole hand, records this domino's position and
 * passes the tile to the hand. Show sets both the object's active state and IsVisible.
 */
using DominoStars.Core;
using DominoStars.Masters;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// Represents a clickable domino tile in the player's hand.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class PlayerDomino : MonoBehaviour
    {
        [SerializeField] private Image imgTile;

        private Button _button;
        private PlayerHand _playerHand;
        private DominoTile _tile;

        public bool IsVisible { get; private set; }

        private void OnEnable()
        {
            // The Button is fetched once and cached on the first enable.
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

        public void Show(bool show)
        {
            gameObject.SetActive(show);
            IsVisible = show;
        }

        public void Setup(PlayerHand playerHand, DominoTile tile)
        {
            _playerHand = playerHand;
            _tile = tile;
            imgTile.sprite = DatabaseMaster.Instance.GetDominoTileSprite(tile.Pips1, tile.Pips2);
        }

        public void Activate(bool isActive)
        {
            _button.interactable = isActive;
        }

        /// <summary>
        /// True when either end of the tile equals either argument; a 2|5 tile matches (5, 6) but
        /// not (1, 3).
        /// </summary>
        public bool HasPips(int pips1, int pips2)
        {
            return _tile.Pips1 == pips1 || _tile.Pips2 == pips1 || _tile.Pips1 == pips2 || _tile.Pips2 == pips2;
        }

        public int[] GetPips()
        {
            // Builds a new array on each call, with Pips1 first and Pips2 second.
            return new int[] { _tile.Pips1, _tile.Pips2 };
        }

        /// <summary>
        /// Handles clicking on the domino if it is interactable and not null.
        /// </summary>
        private void Button_Click()
        {
            if (!_button.interactable || _tile == null)
            {
                return;
            }

            // The hand is disabled and the position stored before DominoTileClicked runs, so no
            // second tile can be clicked and the position is already set when the hand handles the
            // click.
            _playerHand.Activate(false);
            _playerHand.SetLastInteractedDominoPosition(transform.position);
            _playerHand.DominoTileClicked(_tile);
        }
    }
}
