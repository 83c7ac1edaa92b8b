/*
 * Reskins shared UI images with the sprites of the pack that DatabaseMaster currently reports as
 * selected. SwitchToPack runs eight steps, one per image category: backgrounds, the game
 * background and its bottom shadow, long and short buttons, progress bar backgrounds, popup
 * backgrounds and popup title backgrounds. Each step fetches a single sprite once and assigns it
 * to every Image in its array, or to its one Image field. The sprites come from DatabaseMaster's
 * current-pack getters, so the result depends on which pack is current there when this is called.
 */
using DominoStars.Masters;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    public class PackSwitcher : MonoBehaviour
    {
        [SerializeField] private Image[] backgrounds;
        [SerializeField] private Image gameBackground;
        [SerializeField] private Image gameBackgroundShadowBottom;
        [SerializeField] private Image[] longButtons;
        [SerializeField] private Image[] shortButtons;
        [SerializeField] private Image[] progressBarBackgrounds;
        [SerializeField] private Image[] popupBackgrounds;
        [SerializeField] private Image[] popupTitleBackgrounds;

        /// <summary>
        /// The order of the steps does not matter, as each writes to its own set of images.
        /// </summary>
        public void SwitchToPack(int packId)
        {
            SwitchBackgrounds();
            SwitchGameBackground();
            SwitchGameBackgroundShadowBottom();
            SwitchLongButtons();
            SwitchShortButtons();
            SwitchProgressBarBackgrounds();
            SwitchPopupBackgrounds();
            SwitchPopupTitleBackgrounds();
        }

        private void SwitchBackgrounds()
        {
            // One sprite is fetched and shared by all images in the array; an empty array changes
            // nothing.
            Sprite backgroundSprite = DatabaseMaster.Instance.GetCurrentBackgroundSprite();
            for (int i = 0; i < backgrounds.Length; i++)
            {
                backgrounds[i].sprite = backgroundSprite;
            }
        }

        private void SwitchGameBackground()
        {
            // The game background and its bottom shadow are single images, so they are assigned
            // directly without a loop.
            gameBackground.sprite = DatabaseMaster.Instance.GetCurrentGameBackgroundSprite();
        }

        private void SwitchGameBackgroundShadowBottom()
        {
            gameBackgroundShadowBottom.sprite = DatabaseMaster.Instance.GetCurrentGameBackgroundShadowBottomSprite();
        }

        private void SwitchLongButtons()
        {
            // Long and short buttons draw from separate getters, so each size gets its own sprite.
            Sprite buttonSprite = DatabaseMaster.Instance.GetCurrentLongButtonSprite();
            for (int i = 0; i < longButtons.Length; i++)
            {
                longButtons[i].sprite = buttonSprite;
            }
        }

        private void SwitchShortButtons()
        {
            Sprite buttonSprite = DatabaseMaster.Instance.GetCurrentShortButtonSprite();
            for (int i = 0; i < shortButtons.Length; i++)
            {
                shortButtons[i].sprite = buttonSprite;
            }
        }

        private void SwitchProgressBarBackgrounds()
        {
            Sprite backgroundSprite = DatabaseMaster.Instance.GetCurrentProgressBarBackgroundSprite();
            for (int i = 0; i < progressBarBackgrounds.Length; i++)
            {
                progressBarBackgrounds[i].sprite = backgroundSprite;
            }
        }

        private void SwitchPopupBackgrounds()
        {
            Sprite backgroundSprite = DatabaseMaster.Instance.GetCurrentPopupBackgroundSprite();
            for (int i = 0; i < popupBackgrounds.Length; i++)
            {
                popupBackgrounds[i].sprite = backgroundSprite;
            }
        }

        private void SwitchPopupTitleBackgrounds()
        {
            Sprite backgroundSprite = DatabaseMaster.Instance.GetCurrentPopupTitleBackgroundSprite();
            for (int i = 0; i < popupTitleBackgrounds.Length; i++)
            {
                popupTitleBackgrounds[i].sprite = backgroundSprite;
            }
        }
    }
}
