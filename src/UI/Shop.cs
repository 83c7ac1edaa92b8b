/*
 * Drives the pack shop. ShowPacks animates every pack in, one after another, and marks each one
 * locked, unlocked or selected from GameMaster's data. TryPurchasePack decides whether a buy popup
 * opens. Only one reveal coroutine runs at a time, because starting a new one or disabling the
 * shop stops the one running.
 */
using System.Collections.Generic;
using DG.Tweening;
using DominoStars.Masters;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    public class Shop : MonoBehaviour
    {
        // The scale animation duration of domino packs in shop.
        [SerializeField] private float packsScaleAnimDuration = 0.3f;

        [SerializeField] private Button btnBack;
        /// <summary>
        /// The order of this array is the order in which the packs pop in.
        /// </summary>
        [SerializeField] private Pack[] packs;

        private Coroutine _showPacksCoroutine;

        private void OnEnable()
        {
            btnBack.onClick.AddListener(BackButton_Click);
        }

        private void OnDisable()
        {
            btnBack.onClick.RemoveAllListeners();

            // Stop coroutine if we close shop popup while showing packs.
            if (_showPacksCoroutine != null)
            {
                StopCoroutine(_showPacksCoroutine);
            }
        }

        public static void TryPurchasePack(int packId, int price, Sprite packSprite)
        {
            // A price equal to the player's coins counts as affordable. The buy popup then opens,
            // and no coins are taken here. Otherwise only the coin sound plays and nothing opens.
            if (GameMaster.Instance.PlayerCoins >= price)
            {
                SoundMaster.Instance.PlayButtonClick();
                UIMaster.Instance.ShowBuyPackPopup(packId, price, packSprite);
            }
            else
            {
                SoundMaster.Instance.PlayCoinSFX();
            }
        }

        public void ShowPacks()
        {
            if (_showPacksCoroutine != null)
            {
                StopCoroutine(_showPacksCoroutine);
            }

            // An earlier run is stopped first so two coroutines never scale the same packs at
            // once.
            _showPacksCoroutine = StartCoroutine(ShowPacksInOrder());
        }

        private System.Collections.IEnumerator ShowPacksInOrder()
        {
            // Hide packs if game was started with different game state.
            for (int i = 0; i < packs.Length; i++)
            {
                // Every pack starts at zero scale so none appears before its turn.
                packs[i].transform.localScale = Vector3.zero;
            }

            var unlockedPackIds = GameMaster.Instance.UnlockedDominoPackIds;

            for (int i = 0; i < packs.Length; i++)
            {
                var pack = packs[i];

                // Make pack unlocked depending on their property.
                if (unlockedPackIds.Contains(pack.GetId()))
                {
                    pack.SetUnlocked();
                    // Only an unlocked pack can be marked selected, and only the one whose id
                    // equals the current pack id.
                    pack.SetSelected(GameMaster.Instance.CurrentDominoPackId == pack.GetId());
                }
                else
                {
                    pack.SetLocked();
                }

                pack.transform.DOScale(Vector3.one, packsScaleAnimDuration).SetEase(Ease.OutBack);
                // Waiting 70% of the duration makes the animations overlap; with 0.3 s, each pack
                // starts 0.21 s after the one before.
                yield return new WaitForSeconds(packsScaleAnimDuration * 0.7f);
            }
        }

        private void BackButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            UIMaster.Instance.ShowMainMenu();
        }
    }
}
