/*
 * Asks the player to confirm a pack purchase. Setup stores the pack id and price and shows the
 * pack image and price. Yes passes those stored values to GameMaster.BuyPack, opens the shop and
 * closes the popup, while No only closes it. Listeners are added on enable and removed on disable,
 * so reopening the popup never stacks handlers.
 */
using DominoStars.Masters;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// Popup which asks the player if they want to buy pack. 
    /// </summary>
    public class BuyPackPopup : Popup
    {
        [SerializeField]
        private Button btnYes;
        [SerializeField]
        private Button btnNo;

        [SerializeField]
        private Image imgPack;

        [SerializeField]
        private TMP_Text txtPrice;
        [SerializeField]
        private string coinSpriteAssetParams;

        /// <summary>
        /// Both values are only set by Setup; until then they are zero, so Setup must run before
        /// Yes is clicked.
        /// </summary>
        private int _packId;
        private int _price;

        protected override void OnEnable()
        {
            base.OnEnable();

            btnYes.onClick.AddListener(YesButton_Click);
            btnNo.onClick.AddListener(NoButton_Click);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            btnYes.onClick.RemoveAllListeners();
            btnNo.onClick.RemoveAllListeners();
        }

        public void Setup(int id, int price, Sprite packSprite)
        {
            _packId = id;
            _price = price;
            imgPack.sprite = packSprite;
            // coinSpriteAssetParams is appended as is after the number; e.g. price 250 shows "250"
            // directly followed by that string.
            txtPrice.text = price.ToString() + coinSpriteAssetParams;
        }

        // Button Callbacks

        private void YesButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            // The purchase uses the stored id and price, not whatever the price text shows.
            GameMaster.Instance.BuyPack(_packId, _price);
            UIMaster.Instance.ShowShop();
            ClosePopup();
        }

        private void NoButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            ClosePopup();
        }
    }
}
