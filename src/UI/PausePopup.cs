/*
 * Pause menu shown during a game, built on Popup so that Continue and Menu close it through
 * ClosePopup and raise PopupClosed. Restart hides this popup directly and opens the restart
 * confirmation instead, without raising the event. The music and SFX toggles are synced with
 * SoundMaster each time the popup is enabled and change muting on press.
 */
using DominoStars.Core;
using DominoStars.Masters;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// Popup for pausing the game with options such as restart or return to menu.
    /// </summary>
    public class PausePopup : Popup
    {
        [SerializeField] private Button btnContinue;
        [SerializeField] private Button btnRestart;
        [SerializeField] private Button btnMenu;
        [SerializeField] private ToggleButton btnMusic;
        [SerializeField] private ToggleButton btnSFX;
        [SerializeField] private ConfirmRestartPopup confirmRestartPopup;

        protected override void OnEnable()
        {
            // Runs first so the inherited close button is wired along with these buttons.
            base.OnEnable();

            btnContinue.onClick.AddListener(ContinueButton_Click);
            btnRestart.onClick.AddListener(RestartButton_Click);
            btnMenu.onClick.AddListener(MenuButton_Click);
            btnMusic.onClick.AddListener(MuteUnmuteMusic);
            btnSFX.onClick.AddListener(MuteUnmuteSFX);
            // Toggle states are reset on every enable, since muting may have changed elsewhere
            // since the last time this popup was open.
            btnMusic.SetState(!SoundMaster.Instance.IsMusicMuted());
            btnSFX.SetState(!SoundMaster.Instance.IsSFXMuted());
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            btnContinue.onClick.RemoveAllListeners();
            btnRestart.onClick.RemoveAllListeners();
            btnMenu.onClick.RemoveAllListeners();
            btnMusic.onClick.RemoveAllListeners();
            btnSFX.onClick.RemoveAllListeners();
        }

        private void RestartButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            // Deactivates itself directly instead of calling ClosePopup, so PopupClosed is not
            // raised while the confirmation popup takes over.
            confirmRestartPopup.gameObject.SetActive(true);
            gameObject.SetActive(false);
        }

        private void ContinueButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            ClosePopup();
        }

        private void MenuButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            // GameMaster returns to the main menu before PopupClosed is raised and the popup is
            // deactivated.
            GameMaster.Instance.ReturnToMainMenu();
            ClosePopup();
        }

        private void MuteUnmuteMusic()
        {
            SoundMaster.Instance.PlayButtonClick();
            // Press returns the toggle's new state, and music is muted when that state is off.
            SoundMaster.Instance.MuteMusic(!btnMusic.Press());
        }

        private void MuteUnmuteSFX()
        {
            SoundMaster.Instance.PlayButtonClick();
            SoundMaster.Instance.MuteSFX(!btnSFX.Press());
        }
    }
}
