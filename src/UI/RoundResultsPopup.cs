/*
 * Displays the end-of-round screen: a title, one large result message, two score bars and the
 * tiles the losing side still held. Show picks the title, message and buttons from the game winner
 * and the round winner, sets both bars to their earlier scores, and starts a coroutine. That
 * coroutine reveals the loser's tiles one by one while adding their pips to the winner's bar. The
 * Next Round, Menu and Restart buttons stay non-interactable until the coroutine ends. Each button
 * asks GameMaster to act and then closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DominoStars.Core;
using DominoStars.Localization;
using DominoStars.Masters;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    public class RoundResultsPopup : Popup
    {
        /// <summary>
        /// A big message shown when player won/lost/made a perfect round/game.
        /// </summary>
        private enum Message
        {
            Perfect = 0,
            YouWonRound = 1,
            YouLostRound = 2,
            GameOver = 3
        }

        [SerializeField] private Button btnNextRound;
        [SerializeField] private Button btnMenu;
        [SerializeField] private Button btnRestart;
        [SerializeField] private Button btnMenuBig;
        /// <summary>
        /// Both bars are set up in Show with a maximum of 100 and then grow by one per counted pip.
        /// </summary>
        [SerializeField] private ProgressBar opponentScoreBar;
        [SerializeField] private ProgressBar playerScoreBar;
        [SerializeField] private TMP_Text txtRound;
        [SerializeField] private SetLocalizedText localizedRoundText;
        /// <summary>
        /// Localization ids for the title: win and lose for a finished game, round for an ongoing
        /// round or tutorial, which also gets the round number appended.
        /// </summary>
        [SerializeField] private string winStringId;
        [SerializeField] private string loseStringId;
        [SerializeField] private string roundStringId;
        [SerializeField] private TMP_Text txtCoinReward;
        /// <summary>
        /// Appended directly after the coin number in txtCoinReward.
        /// </summary>
        [SerializeField] private string coinSpriteAssetParams;
        [SerializeField] private GameObject msgPerfect;
        [SerializeField] private GameObject msgYouWonRound;
        [SerializeField] private GameObject msgYouLostRound;
        [SerializeField] private GameObject msgGameOver;
        /// <summary>
        /// Slot objects filled in order with the remaining tiles; each list needs at least as many
        /// entries as the largest hand it may show, since the reveal loop indexes it by tile
        /// position.
        /// </summary>
        [SerializeField] private List<GameObject> opponentRemainingTiles;
        [SerializeField] private List<GameObject> playerRemainingTiles;

        protected override void OnEnable()
        {
            base.OnEnable();
            btnNextRound.onClick.AddListener(NextRoundButtonClicked);
            btnMenu.onClick.AddListener(MenuButtonClicked);
            btnRestart.onClick.AddListener(RestartButtonClicked);
            btnMenuBig.onClick.AddListener(MenuButtonClicked);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Removing every listener undoes the additions in OnEnable, so reopening the popup
            // does not register each handler twice.
            btnNextRound.onClick.RemoveAllListeners();
            btnMenu.onClick.RemoveAllListeners();
            btnRestart.onClick.RemoveAllListeners();
            btnMenuBig.onClick.RemoveAllListeners();
        }

        public void Show(RoundResults results)
        {
            // Hide buttons.
            btnMenu.gameObject.SetActive(false);
            btnRestart.gameObject.SetActive(false);
            btnNextRound.gameObject.SetActive(false);
            btnMenuBig.gameObject.SetActive(false);

            // Show whether player won or lost the game.
            switch (results.GameWinner)
            {
                case Winner.Player:
                    // Player won the whole game: menu and restart are offered, and the reward text
                    // becomes, for example, "40" followed by coinSpriteAssetParams when 40 coins
                    // were earned.
                    localizedRoundText.LocalizeText(winStringId, string.Empty, string.Empty);
                    btnMenu.gameObject.SetActive(true);
                    btnRestart.gameObject.SetActive(true);
                    ShowMessage(Message.GameOver);
                    txtCoinReward.text = results.CoinsEarned + coinSpriteAssetParams;
                    break;
                case Winner.Opponent:
                    // Same layout as a game win; only the title id differs.
                    localizedRoundText.LocalizeText(loseStringId, string.Empty, string.Empty);
                    btnMenu.gameObject.SetActive(true);
                    btnRestart.gameObject.SetActive(true);
                    ShowMessage(Message.GameOver);
                    txtCoinReward.text = results.CoinsEarned + coinSpriteAssetParams;
                    break;
                // The game continues, so only Next Round is offered.
                case Winner.Undecided:
                    // Show current round.
                    localizedRoundText.LocalizeText(roundStringId, string.Empty, $" {results.CurrentRound}");

                    btnNextRound.gameObject.SetActive(true);

                    // Show whether the player won or lost the round/tutorial.
                    switch (results.RoundWinner)
                    {
                        case Winner.Player:
                            // A won round counts as perfect only while the opponent's current
                            // score is zero; for example, an opponent score of 0 shows Perfect and
                            // 12 shows You Won Round.
                            ShowMessage(results.CurrentOpponentScore == 0 ? Message.Perfect : Message.YouWonRound);
                            break;
                        case Winner.Opponent:
                            ShowMessage(Message.YouLostRound);
                            break;
                    }

                    break;
                // Tutorial rounds get the same round title and message as an ongoing game, but
                // offer the big menu button in place of Next Round.
                case Winner.Tutorial:
                    // Show current round.
                    localizedRoundText.LocalizeText(roundStringId, string.Empty, $" {results.CurrentRound}");

                    btnMenuBig.gameObject.SetActive(true);

                    // Show whether the player won or lost the round/tutorial.
                    switch (results.RoundWinner)
                    {
                        case Winner.Player:
                            ShowMessage(results.CurrentOpponentScore == 0 ? Message.Perfect : Message.YouWonRound);
                            break;
                        case Winner.Opponent:
                            ShowMessage(Message.YouLostRound);
                            break;
                    }

                    break;
            }

            // Disable buttons but make them interactable after animations done.
            btnNextRound.interactable = false;
            btnMenu.interactable = false;
            btnRestart.interactable = false;

            // Set previous scores.
            playerScoreBar.Setup(100, results.PreviousPlayerScore);
            // The bars start from the previous scores and the coroutine adds to them; for example,
            // with a previous player score of 30 and opponent tiles 2|4 and 1|1, the player bar
            // receives eight AddValue(1) calls from 30.
            opponentScoreBar.Setup(100, results.PreviousOpponentScore);

            // Start coroutine that shows animation.
            StartCoroutine(ShowRemainingTilesAndCountPips(results.PlayerTiles, results.OpponentTiles, results.RoundWinner));
        }

        /// <summary>
        /// Waits two seconds, then reveals each of the loser's tiles and counts its pips onto the
        /// winner's bar, and finally makes the buttons interactable. If the round winner is
        /// Undecided or any other value, it skips the reveal and unlocks the buttons right after
        /// the delay.
        /// </summary>
        private IEnumerator ShowRemainingTilesAndCountPips(List<DominoTile> playerTiles, List<DominoTile> opponentTiles,
            Winner roundWinner)
        {
            // Clears slots left visible from an earlier showing before any new tile appears.
            HideRemainingDominoes();

            // Initial delay when popup appears.
            yield return new WaitForSeconds(2f);

            // If player won the round, show opponent domino tiles.
            switch (roundWinner)
            {
                case Winner.Player:
                {
                    for (int i = 0; i < opponentTiles.Count; i++)
                    {
                        var tile = opponentTiles[i];
                        var tileObj = opponentRemainingTiles[i];
                        var image = tileObj.GetComponentInChildren<Image>();
                        // The slot gets the current pack's sprite for this tile, or null if
                        // DatabaseMaster finds no matching pack.
                        image.sprite = DatabaseMaster.Instance.GetDominoTileSprite(tile.Pips1, tile.Pips2);
                        tileObj.gameObject.SetActive(true);
                        SoundMaster.Instance.PlayTileReveal();

                        // Alpha is set to zero first so the DOTween fade runs visibly from
                        // transparent to opaque over 0.5 s.
                        var color = image.color;
                        color.a = 0f;
                        image.color = color;
                        image.DOFade(1, 0.5f);

                        // Pips are counted one at a time over half a second; a 3|4 tile gives 7
                        // increments about 0.071 s apart. A 0|0 tile skips the loop, so the
                        // division is never evaluated.
                        var pipsTotal = tile.Pips1 + tile.Pips2;
                        for (int j = 0; j < pipsTotal; j++)
                        {
                            playerScoreBar.AddValue(1);
                            yield return new WaitForSeconds(0.5f / pipsTotal);
                        }

                        // A half-second pause before the next tile, so each revealed tile takes
                        // about one second in all.
                        yield return new WaitForSeconds(0.5f);
                    }

                    yield return null;

                    break;
                }
                // Mirror of the case above: the player's leftover tiles are shown and their pips
                // go to the opponent's bar.
                case Winner.Opponent:
                {
                    // If player lost the round, show player domino tiles.
                    for (int i = 0; i < playerTiles.Count; i++)
                    {
                        var tile = playerTiles[i];
                        var tileObj = playerRemainingTiles[i];
                        var image = tileObj.GetComponentInChildren<Image>();
                        image.sprite = DatabaseMaster.Instance.GetDominoTileSprite(tile.Pips1, tile.Pips2);
                        tileObj.gameObject.SetActive(true);
                        SoundMaster.Instance.PlayTileReveal();

                        var color = image.color;
                        color.a = 0f;
                        image.color = color;
                        image.DOFade(1, 0.5f);

                        var pipsTotal = tile.Pips1 + tile.Pips2;
                        for (int j = 0; j < pipsTotal; j++)
                        {
                            opponentScoreBar.AddValue(1);
                            yield return new WaitForSeconds(0.5f / pipsTotal);
                        }

                        yield return new WaitForSeconds(0.5f);
                    }

                    yield return null;

                    break;
                }
                case Winner.Undecided:
                    break;
            }

            // Reached whichever branch ran, always after at least the two-second delay.
            btnNextRound.interactable = true;
            btnMenu.interactable = true;
            btnRestart.interactable = true;
        }

        /// <summary>
        /// Hides all remaining dominoes in objects.
        /// </summary>
        private void HideRemainingDominoes()
        {
            // Every slot is hidden, used or not, so the number of slots does not have to match the
            // size of the hands.
            for (int i = 0; i < opponentRemainingTiles.Count; i++)
            {
                opponentRemainingTiles[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < playerRemainingTiles.Count; i++)
            {
                playerRemainingTiles[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides all messages and shows only specified one.
        /// </summary>
        /// <param name="message">Message to be shown.</param>
        private void ShowMessage(Message message)
        {
            // All four messages are switched off first, so at most one is visible afterwards.
            msgPerfect.SetActive(false);
            msgYouLostRound.SetActive(false);
            msgYouWonRound.SetActive(false);
            msgGameOver.SetActive(false);

            switch (message)
            {
                case Message.Perfect:
                    msgPerfect.SetActive(true);
                    break;
                case Message.YouWonRound:
                    msgYouWonRound.SetActive(true);
                    break;
                case Message.YouLostRound:
                    msgYouLostRound.SetActive(true);
                    break;
                case Message.GameOver:
                    msgGameOver.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Asks GameMaster for the next round and only then closes this popup; the Menu and Restart
        /// handlers below follow the same order.
        /// </summary>
        private void NextRoundButtonClicked()
        {
            GameMaster.Instance.StartNextRound();
            ClosePopup();
        }

        /// <summary>
        /// Shared by btnMenu and btnMenuBig, so both lead back to the main menu.
        /// </summary>
        private void MenuButtonClicked()
        {
            GameMaster.Instance.ReturnToMainMenu();
            ClosePopup();
        }

        private void RestartButtonClicked()
        {
            GameMaster.Instance.RestartCurrentGame();
            ClosePopup();
        }
    }
}
