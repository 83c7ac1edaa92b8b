/*
 * Lets the player either resume a game or start a new one. Setup records whether the game is in
 * draw mode, and each button passes that flag to GameMaster before closing the popup.
 */
using DominoStars.Masters;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// A popup which will be opened when player closes the app while continuing a game.
    /// </summary>
    public class ContinueGamePopup : Popup
    {
        [SerializeField]
        private Button btnContinue;
        [SerializeField]
        private Button btnNewGame;

        /// <summary>
        /// This is false until Setup runs, so Setup must come before either button is clicked, or
        /// block mode is assumed.
        /// </summary>
        private bool _isDrawGame;

        protected override void OnEnable()
        {
            base.OnEnable();

            btnContinue.onClick.AddListener(ContinueButton_Click);
            btnNewGame.onClick.AddListener(NewGameButton_Click);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Removing on disable pairs with adding on enable, so each reopen leaves one handler
            // per button.
            btnContinue.onClick.RemoveAllListeners();
            btnNewGame.onClick.RemoveAllListeners();
        }

        public void Setup(bool isDrawGame)
        {
            _isDrawGame = isDrawGame;
        }
        
        // Button Callbacks

        private void ContinueButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            GameMaster.Instance.ContinueGame(_isDrawGame);
            ClosePopup();
        }

        private void NewGameButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            GameMaster.Instance.StartNewGame(_isDrawGame);
            ClosePopup();
        }
    }
}
