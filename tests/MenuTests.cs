/*
 * Each test drives a fresh Game from the intro through the menu and checks the look output and
 * GameMaster. The save, shop and language tests reload or restart the scene: a second Game built
 * on the same SaveFolder shows what was persisted. The language test swaps the static
 * CurrentUICulture and restores it in finally, which works because test parallelization is
 * disabled.
 */
using System.Globalization;
using System.Linq;
using DominoStars.Masters;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of the intro and the main menu: start, sound, rules, shop, quit and language.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void StartShowsIntroCountThenMenuWithMusicCoinsAndPack()
        {
            using var game = new Game();
            Assert.NotNull(game.Line("dallefenLogo"));
            // The test steps one Commands.Frame at a time for 240 frames and keeps each new
            // non-empty percentage text in the order it appeared.
            var counts = Enumerable.Range(0, 240).Select(_ => { game.Wait(Commands.Frame); return game.Text("txtLoadingPercentage"); })
                .Where(t => t != "").Distinct().ToList();
            // The count is checked to start at 21 % rather than 0 % and to end at 100 %.
            Assert.Equal("21 %", counts.First());
            Assert.Equal("100 %", counts.Last());
            game.Wait(5);
            Assert.Null(game.Line("intro"));
            Assert.Equal("0", game.Text("txtCoins"));
            Assert.Equal("Block", game.Text("btnStartBlock"));
            Assert.Contains("sprite=pack1 background", game.Line("background"));
            Assert.Contains("music \"menu music\" playing", game.Look());
        }

        [Fact]
        public void SavedGameShowsRoundAndScoreInMenu()
        {
            using var game = new Game();
            game.ToMenu();
            Assert.Null(game.Line("txtBlockRound"));
            game.Click("btnStartBlock");
            // A round has ended once btnNextRound exists; Move then clicks it, and play continues
            // until the pause button can be clicked.
            game.PlayUntil(() => game.Line("btnNextRound") != null);
            game.PlayUntil(() => game.TryClick("btnPause"));
            // The scores are captured before leaving, so the menu summary can be compared with
            // them.
            var scores = $"Score {game.Text("txtPlayerScore")} : {game.Text("txtOpponentScore")}";
            game.Click("btnMenu");
            game.Wait(1);
            // The summary names the round the saved game will resume at.
            Assert.Equal("Round 2", game.Text("txtBlockRound"));
            Assert.Equal(scores, game.Text("txtBlockScores"));
            Assert.Null(game.Line("txtDrawRound"));
        }

        [Fact]
        public void SoundTogglesMuteAndUnmuteInMenuAndPausePopup()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnMusic");
            // The two mute flags are independent: muting music leaves effects unmuted.
            Assert.Contains("music muted: yes, effects muted: no", game.Look());
            Assert.NotNull(game.Line("offState sprite=music off"));
            game.Click("btnSFX");
            Assert.Contains("effects muted: yes", game.Look());
            game.Click("btnMusic");
            Assert.Contains("music muted: no", game.Look());

            game.Click("btnStartDraw");
            game.Click("btnClose");
            game.PlayUntil(() => game.TryClick("btnPause"));
            // Effects were muted in the menu, and the pause popup shows that same state.
            Assert.NotNull(game.Line("offState sprite=effects off"));
            game.Click("pausePopup/btnSFX");
            Assert.Contains("effects muted: no", game.Look());
            Assert.NotNull(game.Line("onState sprite=effects on"));
        }

        [Fact]
        public void InstructionsAndRulesOpenWithTextsAndClose()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnInstructions");
            game.Wait(1);
            Assert.StartsWith("Dominoes is played", game.Text("instr_common"));
            Assert.NotEqual("", game.Text("instr_draw"));
            // A click under an open popup is refused with this reason text.
            Assert.Equal("btnStartBlock is covered by a popup", game.Run("click btnStartBlock"));
            game.Click("instructionsPopup/btnClose");
            Assert.Null(game.Line("instructionsPopup"));

            game.Click("btnStartBlock");
            game.Click("btnClose");
            game.Click("btnInfoBlock");
            Assert.NotEqual("", game.Text("instr_block"));
            game.Click("gameInfoBlockPopup/btnClose");
            Assert.Null(game.Line("gameInfoBlockPopup"));
            // Block mode shows only its own info button.
            Assert.Null(game.Line("btnInfoDraw"));
        }

        [Fact]
        public void ShopBuysAndSelectsPacksAndSavesTheChoice()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnShop");
            game.Wait(1);
            Assert.NotNull(game.Line("selectedGO"));
            Assert.Equal("150", game.Text("txtPrice"));

            // Too few coins: only the coin sound.
            game.Click("Pack2");
            Assert.Null(game.Line("buyPackPopup"));
            Assert.Contains("last effect \"coin\"", game.Look());

            // With 200 coins added, buying the 150-coin pack leaves 200 - 150 = 50.
            GameMaster.Instance.AddPlayerCoins(200);
            game.Click("Pack2");
            Assert.Contains("sprite=pack2 preview", game.Line("imgPack"));
            game.Click("btnYes");
            game.Wait(1);
            Assert.Equal("50", game.Text("txtCoins"));
            Assert.Contains("sprite=pack2 background", game.Line("background"));
            // After the purchase, Pack2's lock is gone and the selection marker has moved to it
            // from Pack1.
            Assert.Null(game.Find("Pack2/lockedGO"));
            Assert.NotNull(game.Find("Pack2/selectedGO"));
            Assert.Null(game.Find("Pack1/selectedGO"));

            // The bought pack is saved as the one in use; another owned pack is saved at the next save.
            using var bought = new Game(game.SaveFolder);
            bought.ToMenu();
            Assert.Equal("50", bought.Text("txtCoins"));
            Assert.Contains("sprite=pack2 background", bought.Line("background"));
            bought.Click("btnShop");
            bought.Wait(1);
            Assert.NotNull(bought.Find("Pack2/selectedGO"));
            // Pack1 is selected without buying; the game started next draws its tiles from pack1.
            bought.Click("Pack1");
            bought.Wait(1);
            Assert.NotNull(bought.Find("Pack1/selectedGO"));
            bought.Click("btnBack");
            bought.Click("btnStartDraw");
            Assert.All(bought.Hand(), t => Assert.Contains("sprite=pack1 tile", bought.Line(t.name)));
            // Playing until the player's turn is what makes the later save carry the choice.
            bought.PlayUntil(() => bought.Line("btnPause [button]") != null);

            using var again = new Game(game.SaveFolder);
            again.ToMenu();
            // The third load shows the choice saved by the previous game.
            Assert.Contains("sprite=pack1 background", again.Line("background"));
        }

        [Fact]
        public void BackKeyOnMainMenuQuits()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnShop");
            game.Run("key escape");
            // Escape in the shop does not quit; it quits only on the main menu.
            Assert.False(Application.HasQuit);
            game.Click("btnBack");
            game.Run("key escape");
            Assert.True(Application.HasQuit);
        }

        [Theory]
        [InlineData("de-DE", "Blockade")]
        [InlineData("fr-FR", "Blocage")]
        [InlineData("ja-JP", "Block")]
        public void TextsFollowTheSystemLanguage(string culture, string block)
        {
            var before = CultureInfo.CurrentUICulture;
            // The culture is static, so it is restored in finally for the tests that follow.
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            try
            {
                using var game = new Game();
                game.ToMenu();
                Assert.Equal(block, game.Text("btnStartBlock"));
                // No empty quoted text may appear before the camera section, which means every
                // shown text has a value in that language.
                Assert.DoesNotContain("\"\"", game.Look().Split("camera:")[0]);
            }
            finally
            {
                CultureInfo.CurrentUICulture = before;
            }
        }
    }
}
