using DominoStars.Masters;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// A domino pack in the shop: locked with its price, or unlocked and possibly selected.
    /// </summary>
    public class Pack : MonoBehaviour
    {
        /// <summary>
        /// The packId of the DominoPackData this pack stands for.
        /// </summary>
        [SerializeField] private int packId;
        [SerializeField] private int price;
        [SerializeField] private Sprite packSprite;
        [SerializeField] private Button btnPack;
        [SerializeField] private GameObject lockedGO;
        [SerializeField] private TMP_Text txtPrice;
        [SerializeField] private GameObject selectedGO;

        private void OnEnable()
        {
            btnPack.onClick.AddListener(PackButton_Click);
        }

        private void OnDisable()
        {
            btnPack.onClick.RemoveAllListeners();
        }

        public int GetId()
        {
            return packId;
        }

        public void SetLocked()
        {
            lockedGO.SetActive(true);
            txtPrice.text = price.ToString();
            selectedGO.SetActive(false);
        }

        public void SetUnlocked()
        {
            lockedGO.SetActive(false);
        }

        public void SetSelected(bool selected)
        {
            selectedGO.SetActive(selected);
        }

        /// <summary>
        /// A locked pack asks to be bought; an unlocked one becomes the current pack.
        /// </summary>
        private void PackButton_Click()
        {
            if (lockedGO.activeSelf)
            {
                Shop.TryPurchasePack(packId, price, packSprite);
                return;
            }

            SoundMaster.Instance.PlayButtonClick();
            GameMaster.Instance.SetCurrentDominoPack(packId);
            UIMaster.Instance.ShowShop();
        }
    }
}
