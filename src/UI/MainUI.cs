/*
 * Drives the main menu screen: a header with the coin count and the music and SFX toggles, buttons
 * that start or resume the two game modes, and entry points to the tutorial, instructions and
 * shop. OnEnable hides the four popups, subscribes HandlePopupClosed to each one's PopupClosed
 * event and wires the buttons; OnDisable undoes both. Each popup opened here first turns
 * interactionBlocker on, and any popup closing turns it off again. Show toggles the whole canvas
 * and refreshes the header, while ShowMainMenu fills the saved-round labels from GameMaster and
 * replays the staggered scale-in animation. Escape quits the application only while the main menu
 * is visible.
 */
using DominoStars.Localization;
using DominoStars.Masters;
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// Part of the UI with Main Menu and Shop.
    /// </summary>
    public class MainUI : MonoBehaviour
    {
        /// <summary>
        /// Root object that Show turns on and off as a whole.
        /// </summary>
        [SerializeField] private GameObject canvasGO;

        [Header("Header")]
        [SerializeField] private TMP_Text txtCoins;
        [SerializeField] private ToggleButton btnMusic;
        [SerializeField] private ToggleButton btnSFX;

        [Header("Main Menu")]
        [SerializeField] private float mainMenuScalingDuration = 0.2f;
        /// <summary>
        /// Scaled from zero one after another by AnimateMainMenu; an empty array skips the
        /// animation.
        /// </summary>
        [SerializeField] private Transform[] mainMenuAnimatedTransforms;
        [SerializeField] private GameObject mainMenuGO;
        [SerializeField] private Button btnStartBlock;
        [SerializeField] private TMP_Text txtBlockRound;
        [SerializeField] private SetLocalizedText blockRoundLocalizedText;
        [SerializeField] private TMP_Text txtBlockScores;
        [SerializeField] private SetLocalizedText blockScoresLocalizedText;
        [SerializeField] private Button btnStartDraw;
        [SerializeField] private TMP_Text txtDrawRound;
        [SerializeField] private SetLocalizedText drawRoundLocalizedText;
        [SerializeField] private TMP_Text txtDrawScores;
        [SerializeField] private SetLocalizedText drawScoresLocalizedText;
        [SerializeField] private Button btnTutorial;
        [SerializeField] private Button btnInstructions;
        [SerializeField] private Button btnShop;

        [Header("Popups")]
        [SerializeField] private GameObject interactionBlocker;
        [SerializeField] private Shop shop;
        [SerializeField] private BuyPackPopup buyPackPopup;
        [SerializeField] private TutorialSelectPopup tutorialSelectPopup;
        [SerializeField] private ContinueGamePopup continueGamePopup;
        [SerializeField] private InstructionsPopup instructionsPopup;

        /// <summary>
        /// Handle to the running appear animation, so a repeated ShowMainMenu can stop it before
        /// starting a new one.
        /// </summary>
        private Coroutine _mainMenuAppearAnimationCoroutine;
        /// <summary>
        /// Gates Escape-to-quit in Update; ShowMainMenu sets it and HideMainMenu clears it.
        /// </summary>
        private bool _isMainMenuVisible;

        private void Update()
        {
            // Because opening the shop calls HideMainMenu, Escape quits only from the menu itself
            // and not from the shop.
            if (_isMainMenuVisible && Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

        private void OnEnable()
        {
            interactionBlocker.SetActive(false);

            // Each popup is subscribed and then deactivated, so the menu always starts with no
            // popup open.
            continueGamePopup.PopupClosed += HandlePopupClosed;
            continueGamePopup.gameObject.SetActive(false);

            buyPackPopup.PopupClosed += HandlePopupClosed;
            buyPackPopup.gameObject.SetActive(false);

            tutorialSelectPopup.PopupClosed += HandlePopupClosed;
            tutorialSelectPopup.gameObject.SetActive(false);

            instructionsPopup.PopupClosed += HandlePopupClosed;
            instructionsPopup.gameObject.SetActive(false);

            btnMusic.onClick.AddListener(MuteUnmuteMusic);
            btnSFX.onClick.AddListener(MuteUnmuteSFX);

            btnStartBlock.onClick.AddListener(StartBlockButton_Click);
            btnStartDraw.onClick.AddListener(StartDrawButton_Click);
            btnTutorial.onClick.AddListener(TutorialButton_Click);
            btnInstructions.onClick.AddListener(InstructionsButton_Click);
            btnShop.onClick.AddListener(ShopButton_Click);
        }

        private void OnDisable()
        {
            continueGamePopup.PopupClosed -= HandlePopupClosed;
            buyPackPopup.PopupClosed -= HandlePopupClosed;
            tutorialSelectPopup.PopupClosed -= HandlePopupClosed;
            instructionsPopup.PopupClosed -= HandlePopupClosed;

            // RemoveAllListeners drops every listener on these buttons, not only the ones added in
            // OnEnable.
            btnMusic.onClick.RemoveAllListeners();
            btnSFX.onClick.RemoveAllListeners();

            btnStartBlock.onClick.RemoveAllListeners();
            btnStartDraw.onClick.RemoveAllListeners();
            btnTutorial.onClick.RemoveAllListeners();
            btnInstructions.onClick.RemoveAllListeners();
            btnShop.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// The header is refreshed whether showing or hiding; hiding also calls HideMainMenu so
        /// Escape stops quitting, but showing does not open the menu itself.
        /// </summary>
        public void Show(bool show)
        {
            canvasGO.SetActive(show);
            UpdateCoinsText(GameMaster.Instance.PlayerCoins);
            // Passes true when the channel is not muted, so the toggle reads as on while sound
            // plays.
            btnMusic.SetState(!SoundMaster.Instance.IsMusicMuted());
            btnSFX.SetState(!SoundMaster.Instance.IsSFXMuted());
            if (!show)
            {
                HideMainMenu();
            }
        }

        public void ShowMainMenu()
        {
            mainMenuGO.SetActive(true);
            shop.gameObject.SetActive(false);

            // A current round above zero marks a game in progress; for round 3 with scores 40 and
            // 25 the labels get " 3" and " 40 : 25" appended to their localized text.
            if (GameMaster.Instance.BlockGameState.CurrentRound > 0)
            {
                txtBlockRound.gameObject.SetActive(true);
                blockRoundLocalizedText.JoinTextAtEnd($" {GameMaster.Instance.BlockGameState.CurrentRound}");
                txtBlockScores.gameObject.SetActive(true);
                blockScoresLocalizedText.JoinTextAtEnd($" {GameMaster.Instance.BlockGameState.PlayerScore} : {GameMaster.Instance.BlockGameState.OpponentScore}");
            }
            else
            {
                txtBlockRound.gameObject.SetActive(false);
                txtBlockScores.gameObject.SetActive(false);
            }

            if (GameMaster.Instance.DrawGameState.CurrentRound > 0)
            {
                txtDrawRound.gameObject.SetActive(true);
                drawRoundLocalizedText.JoinTextAtEnd($" {GameMaster.Instance.DrawGameState.CurrentRound}");
                txtDrawScores.gameObject.SetActive(true);
                drawScoresLocalizedText.JoinTextAtEnd($" {GameMaster.Instance.DrawGameState.PlayerScore} : {GameMaster.Instance.DrawGameState.OpponentScore}");
            }
            else
            {
                txtDrawRound.gameObject.SetActive(false);
                txtDrawScores.gameObject.SetActive(false);
            }

            // Stops the previous coroutine so two coroutines never reset and scale the same
            // transforms at once.
            if (_mainMenuAppearAnimationCoroutine != null)
            {
                StopCoroutine(_mainMenuAppearAnimationCoroutine);
            }
            _mainMenuAppearAnimationCoroutine = StartCoroutine(AnimateMainMenu());
            _isMainMenuVisible = true;
        }

        public void UpdateCoinsText(int coins)
        {
            txtCoins.text = coins.ToString();
        }

        private void StartBlockButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            // A game in progress opens the continue popup; the flag given to Setup matches the one
            // given to StartGame, false for block and true for draw.
            if (GameMaster.Instance.BlockGameState.CurrentRound > 0)
            {
                interactionBlocker.SetActive(true);
                continueGamePopup.gameObject.SetActive(true);
                continueGamePopup.Setup(false);
            }
            else
            {
                GameMaster.Instance.StartGame(false);
            }
        }

        private void StartDrawButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            if (GameMaster.Instance.DrawGameState.CurrentRound > 0)
            {
                interactionBlocker.SetActive(true);
                continueGamePopup.gameObject.SetActive(true);
                continueGamePopup.Setup(true);
            }
            else
            {
                GameMaster.Instance.StartGame(true);
            }
        }

        private void TutorialButton_Click()
        {
            interactionBlocker.SetActive(true);
            SoundMaster.Instance.PlayButtonClick();
            tutorialSelectPopup.gameObject.SetActive(true);
        }

        private void InstructionsButton_Click()
        {
            interactionBlocker.SetActive(true);
            SoundMaster.Instance.PlayButtonClick();
            instructionsPopup.gameObject.SetActive(true);
        }

        private void ShopButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            HideMainMenu();
            ShowShop();
        }

        /// <summary>
        /// Press returns the toggle's new state, and music is muted when that state is off.
        /// </summary>
        private void MuteUnmuteMusic()
        {
            SoundMaster.Instance.PlayButtonClick();
            SoundMaster.Instance.MuteMusic(!btnMusic.Press());
        }
        
        private void MuteUnmuteSFX()
        {
            SoundMaster.Instance.PlayButtonClick();
            SoundMaster.Instance.MuteSFX(!btnSFX.Press());
        }

        /// <summary>
        /// Activates the shop only if needed but always calls ShowPacks, so a second call refreshes
        /// the packs.
        /// </summary>
        public void ShowShop()
        {
            if (!shop.gameObject.activeInHierarchy)
            {
                shop.gameObject.SetActive(true);
            }
            shop.ShowPacks();
        }

        /// <summary>
        /// Setup runs before activation here, while the continue popup is activated before its
        /// Setup.
        /// </summary>
        public void ShowBuyPackPopup(int packId, int price, Sprite packSprite)
        {
            interactionBlocker.SetActive(true);
            buyPackPopup.Setup(packId, price, packSprite);
            buyPackPopup.gameObject.SetActive(true);
        }

        private void HideMainMenu()
        {
            mainMenuGO.SetActive(false);
            _isMainMenuVisible = false;
        }

        /// <summary>
        /// Every transform is set to zero scale first, then each scales to one with OutBack, the
        /// next starting after 65% of the duration; with 0.2 s and four items they start at 0,
        /// 0.13, 0.26 and 0.39 s, the last ending at 0.59 s.
        /// </summary>
        private IEnumerator AnimateMainMenu()
        {
            if (mainMenuAnimatedTransforms.Length < 1)
            {
                yield break;
            }

            for (int i = 0; i < mainMenuAnimatedTransforms.Length; i++)
            {
                mainMenuAnimatedTransforms[i].localScale = Vector3.zero;
            }

            for (int i = 0; i < mainMenuAnimatedTransforms.Length; i++)
            {
                mainMenuAnimatedTransforms[i].DOScale(Vector3.one, mainMenuScalingDuration).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(mainMenuScalingDuration * 0.65f);
            }
        }

        /// <summary>
        /// The sender is ignored, so any popup closing clears the blocker.
        /// </summary>
        private void HandlePopupClosed(object sender, System.EventArgs e)
        {
            interactionBlocker.SetActive(false);
        }
    }
}
