/*
 * Base class for popups: an optional close button is wired on enable and unwired on disable, and
 * ClosePopup raises PopupClosed before deactivating the popup. Subclasses that override OnEnable
 * or OnDisable call the base versions to keep the close button working.
 */
using DominoStars.Masters;
using System;
using UnityEngine;
using UnityEngine.UI;
using DominoStars.Core;

namespace DominoStars.UI
{
    /// <summary>
    /// Base class for popup UI elements, handling close button logic and popup closed event.
    /// </summary>
    public class Popup : MonoBehaviour
    {
        [SerializeField] private Button btnClose;

        public event EventHandler PopupClosed;

        protected virtual void OnEnable()
        {
            // The close button is optional, so popups without one skip the wiring.
            if (btnClose != null)
            {
                btnClose.onClick.AddListener(CloseButton_Click);
            }
        }

        protected virtual void OnDisable()
        {
            if (btnClose != null)
            {
                btnClose.onClick.RemoveAllListeners();
            }
        }

        private void CloseButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            ClosePopup();
        }

        protected void ClosePopup()
        {
            // The event fires while the popup is still active, and the null-conditional skips it
            // when nothing is subscribed.
            PopupClosed?.Invoke(this, EventArgs.Empty);
            gameObject.SetActive(false);
        }
    }

}
