/*
 * Closes a tutorial hint: Continue raises the continue-tutorial event through GameEvents and then
 * closes the popup, with its listener added on enable and removed on disable.
 */
using DominoStars.Events;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    public class TutorialHintPopup : Popup
    {
        [SerializeField] private Button btnContinue;

        protected override void OnEnable()
        {
            base.OnEnable();
            btnContinue.onClick.AddListener(ContinueButton_Click);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btnContinue.onClick.RemoveAllListeners();
        }

        private void ContinueButton_Click()
        {
            GameEvents.OnContinueTutorialRequested();
            ClosePopup();
        }
    }
}
