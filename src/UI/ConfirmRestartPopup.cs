using DominoStars.Masters;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// Popup which asks if the player is sure when pressing Restart button (in the Pause menu).
    /// </summary>
    public class ConfirmRestartPopup : Popup
    {
        [SerializeField]
        private Button btnYes;
        [SerializeField]
        private Button btnNo;

        protected override void OnEnable()
        {
            base.OnEnable();
            // No closes directly without a click sound; only Yes plays one before restarting.
            btnNo.onClick.AddListener(ClosePopup);
            btnYes.onClick.AddListener(YesButton_Click);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Clearing on disable keeps exactly one handler per button each time the popup opens.
            btnNo.onClick.RemoveAllListeners();
            btnYes.onClick.RemoveAllListeners();
        }

        private void YesButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            GameMaster.Instance.RestartCurrentGame();
            ClosePopup();
        }
    }
}
