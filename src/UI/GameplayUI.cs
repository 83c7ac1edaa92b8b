/*
 * Drives the in-game interface: score texts, the info button for the chosen mode, the pause button
 * and a set of popups. Each popup opened through this class turns on the shared interaction
 * blocker, and any subscribed popup raising PopupClosed turns it off again. NewTurnStarted enables
 * the pause button only on the player's turn. The Escape key and the app being paused both go
 * through the same pause path. _isGameplayUIVisible, set by Show and Hide, gates both of those.
 */
using DominoStars.Core;
using DominoStars.Events;
using DominoStars.Masters;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// A class controlling the in-game UI. 
    /// </summary>
    public class GameplayUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject canvasGO;

        [SerializeField]
        private Button btnInfoBlock;
        [SerializeField]
        private Button btnInfoDraw;
        [SerializeField]
        private Button btnPause;

        [SerializeField]
        private TMP_Text txtPlayerScore;
        [SerializeField]
        private TMP_Text txtOpponentScore;

        [SerializeField]
        private GameObject interactionBlocker;

        [SerializeField]
        private Popup gameStartPopup;
        [SerializeField]
        private Popup gameInfoBlockPopup;
        [SerializeField]
        private Popup gameInfoDrawPopup;
        [SerializeField]
        private PausePopup pausePopup;
        [SerializeField]
        private ConfirmRestartPopup confirmRestartPopup;
        [SerializeField]
        private RoundResultsPopup roundResultsPopup;
        [SerializeField]
        private TutorialHintPopup tutorialHintDrawPopup;
        [SerializeField]
        private TutorialHintPopup tutorialHintBlockPopup;

        /// <summary>
        /// Set by Show and Hide; the Escape shortcut and OnApplicationPause act only while it is
        /// true.
        /// </summary>
        private bool _isGameplayUIVisible;

        private void OnEnable()
        {
            // GameEvents is used through its type name, so its handlers outlive this component;
            // unsubscribing in OnDisable stops a disabled UI from reacting to turns.
            GameEvents.NewTurnStarted += HandleNewTurnStarted;

            gameStartPopup.PopupClosed += HandlePopupClosed;
            gameInfoBlockPopup.PopupClosed += HandlePopupClosed;
            gameInfoDrawPopup.PopupClosed += HandlePopupClosed;
            pausePopup.PopupClosed += HandlePopupClosed;
            confirmRestartPopup.PopupClosed += HandlePopupClosed;
            roundResultsPopup.PopupClosed += HandlePopupClosed;
            tutorialHintBlockPopup.PopupClosed += HandlePopupClosed;
            tutorialHintDrawPopup.PopupClosed += HandlePopupClosed;

            btnInfoBlock.onClick.AddListener(InfoBlockButton_Click);
            btnInfoDraw.onClick.AddListener(InfoDrawButton_Click);
            btnPause.onClick.AddListener(PauseButton_Click);

            // Every enable starts from the same state, with the blocker and all popups hidden even
            // if one was left open when the UI was last disabled.
            interactionBlocker.SetActive(false);
            gameStartPopup.gameObject.SetActive(false);
            gameInfoBlockPopup.gameObject.SetActive(false);
            gameInfoDrawPopup.gameObject.SetActive(false);
            pausePopup.gameObject.SetActive(false);
            confirmRestartPopup.gameObject.SetActive(false);
            roundResultsPopup.gameObject.SetActive(false);
            tutorialHintBlockPopup.gameObject.SetActive(false);
            tutorialHintDrawPopup.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            GameEvents.NewTurnStarted -= HandleNewTurnStarted;

            gameStartPopup.PopupClosed -= HandlePopupClosed;
            gameInfoBlockPopup.PopupClosed -= HandlePopupClosed;
            gameInfoDrawPopup.PopupClosed -= HandlePopupClosed;
            pausePopup.PopupClosed -= HandlePopupClosed;
            confirmRestartPopup.PopupClosed -= HandlePopupClosed;
            roundResultsPopup.PopupClosed -= HandlePopupClosed;
            tutorialHintBlockPopup.PopupClosed -= HandlePopupClosed;
            tutorialHintDrawPopup.PopupClosed -= HandlePopupClosed;

            btnInfoBlock.onClick.RemoveAllListeners();
            btnInfoDraw.onClick.RemoveAllListeners();
            btnPause.onClick.RemoveAllListeners();
        }

        private void Update()
        {
            // On Android the back button arrives as Escape. It opens the pause popup only while
            // the gameplay UI is shown and the pause button is on (the player's turn).
            if (_isGameplayUIVisible && btnPause.interactable && Input.GetKeyDown(KeyCode.Escape))
            {
                PauseButton_Click();
            }
        }

        /// <summary>
        /// Enables the game UI. 
        /// </summary>
        public void Show(bool isDrawGameSelected)
        {
            canvasGO.SetActive(true);
            // Exactly one info button shows: block info when draw mode is off, draw info when it
            // is on.
            btnInfoBlock.gameObject.SetActive(!isDrawGameSelected);
            btnInfoDraw.gameObject.SetActive(isDrawGameSelected);
            _isGameplayUIVisible = true;
        }

        /// <summary>
        /// Disables the game UI. 
        /// </summary>
        public void Hide()
        {
            canvasGO.SetActive(false);
            _isGameplayUIVisible = false;
        }

        /// <summary>
        /// Shows a popup which notifies the player that the game's starting. 
        /// </summary>
        public void ShowGameStartPopup()
        {
            interactionBlocker.SetActive(true);
            gameStartPopup.gameObject.SetActive(true);
        }

        public void ShowRoundResults(RoundResults results)
        {
            // The blocker goes up before the popup opens, so the board cannot take input while
            // results are shown.
            interactionBlocker.SetActive(true);
            roundResultsPopup.gameObject.SetActive(true);
            roundResultsPopup.Show(results);
            // The score texts take the totals from the same results, so the HUD and the popup
            // agree.
            UpdateScores(results.CurrentPlayerScore, results.CurrentOpponentScore);
        }

        public void ShowTutorialHint(bool isDrawGame)
        {
            // Unlike the other openers, this one leaves the blocker as it is; the hint's
            // PopupClosed still turns the blocker off.
            if (isDrawGame)
            {
                tutorialHintDrawPopup.gameObject.SetActive(true);
            }
            else
            {
                tutorialHintBlockPopup.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Updates player and opponent scores.
        /// </summary>
        public void UpdateScores(int playerScore, int opponentScore)
        {
            txtPlayerScore.text = playerScore.ToString();
            txtOpponentScore.text = opponentScore.ToString();
        }

        // Button callbacks

        private void PauseButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            interactionBlocker.SetActive(true);
            pausePopup.gameObject.SetActive(true);
        }

        private void InfoBlockButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            interactionBlocker.SetActive(true);
            gameInfoBlockPopup.gameObject.SetActive(true);
        }

        private void InfoDrawButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            interactionBlocker.SetActive(true);
            gameInfoDrawPopup.gameObject.SetActive(true);
        }

        private void HandleNewTurnStarted(object sender, bool isPlayerTurn)
        {
            // During opponent turns this disables the button, and with it the Escape path in
            // Update, which checks interactable.
            btnPause.interactable = isPlayerTurn;
        }

        private void HandlePopupClosed(object sender, System.EventArgs e)
        {
            // Any of the eight subscribed popups closing drops the blocker; e.g. the pause popup
            // opens with the blocker on and closes with it off.
            interactionBlocker.SetActive(false);
        }

        private void OnApplicationPause(bool isPaused)
        {
            // While the gameplay UI is hidden, app pause and resume leave timeScale untouched.
            if (_isGameplayUIVisible == false)
            {
                return;
            }

            if (isPaused)
            {
                // The player comes back to an open pause popup. A timeScale of 0 freezes scaled
                // time, including WaitForSeconds and tweens that run on scaled time.
                PauseButton_Click();
                // We don't want the game to keep going
                Time.timeScale = 0.0f;
            }
            else
            {
                // Resuming only restores normal time; the pause popup opened on pause stays open
                // until the player closes it.
                Time.timeScale = 1.0f;
            }
        }
    }
}
