/*
 * Drives the game through a test harness that clicks named UI elements, plays until a condition
 * holds, and reads hands, the line of play, texts and popups. Two tests save a block game in one
 * Game, then open a second Game on the first one's save folder to check what Continue restores.
 * They also check what New Game and an early save lead to. A theory plays the Block or Draw
 * tutorial between saving and continuing, and checks that the saved game and its scores come back
 * unchanged. The last two tests check the fixed tutorial deals and their hint popups.
 */
using System.Linq;
using DominoStars.Core;
using DominoStars.Masters;
using DominoStars.Save;
using DominoStars.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Saving and continuing a game across starts of the program, and the tutorial.
    /// </summary>
    public class SaveAndTutorialTests
    {
        [Fact]
        public void SavedGameContinuesAfterARestartOrStartsAnew()
        {
            using var first = new Game();
            first.ToMenu();
            first.Click("btnStartBlock");
            // The player's turn, before the player moves: its start saved the game.
            first.PlayUntil(() => first.Table().Length > 1 && first.Hand().Any(t => t.on) && first.Line("roundResultsPopup") == null);
            // Snapshot taken before the restart; tiles become "a-b" strings and are sorted, so the
            // order they are shown in does not affect the comparison.
            var hand = first.Hand().Select(t => $"{t.a}-{t.b}").OrderBy(p => p).ToList();
            var table = first.Table().OrderBy(t => t.pips).ToList();
            var opponent = Game.Component<OpponentHand>().GetAllTiles().Select(t => $"{t.Pips1}-{t.Pips2}").OrderBy(p => p).ToList();
            var boneyard = Game.Component<BoneyardPopup>().VisibleDominoes();
            var scores = (first.Text("txtPlayerScore"), first.Text("txtOpponentScore"));

            // Reads the save from storage under the "SensitiveData" key and checks that it already
            // holds this hand, this line and the player's turn before any second Game loads it.
            var saved = SaveSystem.LoadData<SaveGame>("SensitiveData").blockGameState;
            Assert.Equal(hand, saved.GetTilesInPlayerHand().Select(t => $"{t.Pips1}-{t.Pips2}").OrderBy(p => p));
            Assert.Equal(table.Select(t => t.pips), saved.GetTilesInLineOfPlay().Select(t => $"{t.Pips1}-{t.Pips2}").OrderBy(p => p));
            Assert.True(saved.IsPlayerTurn);

            // The second Game reads the first one's save folder, as a new start of the program
            // would.
            using var second = new Game(first.SaveFolder);
            second.ToMenu();
            // The menu shows the saved round before Start is clicked, e.g. "Round 1" when
            // CurrentRound is 1.
            Assert.Equal($"Round {saved.CurrentRound}", second.Text("txtBlockRound"));
            second.Click("btnStartBlock");
            Assert.NotNull(second.Line("continueGamePopup"));
            second.Click("btnContinue");
            second.Wait(1);
            // Every part of the snapshot must match after Continue: both hands, the line, the
            // visible boneyard and both score texts.
            Assert.Equal(hand, second.Hand().Select(t => $"{t.a}-{t.b}").OrderBy(p => p));
            Assert.Equal(table, second.Table().OrderBy(t => t.pips));
            Assert.Equal(opponent, Game.Component<OpponentHand>().GetAllTiles().Select(t => $"{t.Pips1}-{t.Pips2}").OrderBy(p => p));
            Assert.Equal(boneyard, Game.Component<BoneyardPopup>().VisibleDominoes());
            Assert.Equal(scores, (second.Text("txtPlayerScore"), second.Text("txtOpponentScore")));
            // After continuing it is still the player's turn, and Pause must be an active button.
            Assert.NotNull(second.Line("messagePlayerName"));
            Assert.Contains("[button]", second.Line("btnPause"));

            // Going back to the menu and choosing New Game instead of Continue must start fresh:
            // start popup, empty line and a hand of 7.
            second.Click("btnPause");
            second.Click("pausePopup/btnMenu");
            second.Click("btnStartBlock");
            second.Click("btnNewGame");
            Assert.NotNull(second.Line("gameStartPopup"));
            Assert.Empty(second.Table());
            Assert.Equal(7, second.Hand().Length);
        }

        [Fact]
        public void GameSavedBeforeItsFirstTileContinuesWithAnEmptyLine()
        {
            using var first = new Game();
            first.ToMenu();
            first.Click("btnStartBlock");
            // Restarts the deal up to 100 times until the player's name message shows, so the game
            // is saved before any tile is on the line.
            for (var deal = 0; deal < 100 && first.Line("messagePlayerName") == null; deal++)
            {
                first.PlayUntil(() => first.TryClick("btnPause"));
                first.Click("pausePopup/btnRestart");
                first.Click("confirmRestartPopup/btnYes");
            }

            using var second = new Game(first.SaveFolder);
            second.ToMenu();
            second.Click("btnStartBlock");
            second.Click("btnContinue");
            // The first tile placed after continuing must be alone at the origin: for a 2-5 tile
            // the only entry is ("2-5", 0, 0).
            var tile = second.Hand().First();
            second.Click(tile.name);
            second.Wait(1);
            Assert.Equal(($"{tile.a}-{tile.b}", 0f, 0f), second.Table().Select(t => (t.pips, t.x, t.y)).Single());
        }

        [Theory]
        [InlineData("Block")]
        [InlineData("Draw")]
        public void TutorialLeavesTheSavedGameAndItsScoresAlone(string kind)
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnStart" + kind);
            // The state object is picked once by kind and then polled inside the PlayUntil
            // condition.
            var state = kind == "Draw" ? GameMaster.Instance.DrawGameState : GameMaster.Instance.BlockGameState;
            // Stops in round 2 on the player's open turn, so the save holds a mid-game position
            // with a round behind it.
            game.PlayUntil(() => state.CurrentRound == 2 && game.Table().Length > 1 && game.Hand().Any(t => t.on) && game.Line("roundResultsPopup") == null);
            game.Wait(1);
            var hand = game.Hand().Select(t => (t.a, t.b)).OrderBy(t => t).ToList();
            var table = game.Table().OrderBy(t => t.pips).ToList();
            var scores = (game.Text("txtPlayerScore"), game.Text("txtOpponentScore"));
            game.Click("btnPause");
            game.Click("pausePopup/btnMenu");

            game.Click("btnTutorial");
            game.Click($"btn{kind}Tutorial");
            // The tutorial starts at 0-0 whatever the saved game's scores are.
            Assert.Equal(("0", "0"), (game.Text("txtPlayerScore"), game.Text("txtOpponentScore")));
            // Block: past the player's first tile; Draw: past a draw from the boneyard at the hint.
            game.PlayUntil(() => (kind == "Block" ? game.Table().Length >= 3 : game.Table().Length >= 5 && game.Hand().Length > 5) && game.TryClick("btnPause"));
            game.Click("pausePopup/btnMenu");

            // Back in the same mode, Continue must restore the snapshot taken before the tutorial.
            game.Click("btnStart" + kind);
            game.Click("btnContinue");
            game.Wait(1);
            Assert.Equal(hand, game.Hand().Select(t => (t.a, t.b)).OrderBy(t => t));
            Assert.Equal(table, game.Table().OrderBy(t => t.pips));
            Assert.Equal(scores, (game.Text("txtPlayerScore"), game.Text("txtOpponentScore")));
            Assert.NotNull(game.Line("messagePlayerName"));
        }

        [Fact]
        public void BlockTutorialPlaysItsScriptThenWaitsForTheHintsContinue()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnTutorial");
            Assert.NotNull(game.Line("tutorialSelectPopup"));
            game.Click("btnBlockTutorial");
            // The tutorial deal is fixed, so the hand is compared in dealt order without sorting.
            Assert.Equal(new[] { "0-1", "0-2", "3-6", "2-5", "1-2", "4-4", "5-5" }, game.Hand().Select(t => $"{t.a}-{t.b}"));
            game.PlayUntil(() => game.Line("tutorialHintBlockPopup") != null);
            // The line at the hint is compared sorted, since only which tiles lie there is fixed
            // here.
            Assert.Equal(new[] { "3-4", "3-6", "4-4", "4-6", "6-6" }, game.Table().Select(t => t.pips).OrderBy(p => p));

            // The player has no tile, and the turn waits for Continue.
            game.Wait(5);
            Assert.Equal(5, game.Table().Length);
            Assert.NotNull(game.Line("messagePlayerName"));
            // Continue on the hint passes the turn to the opponent.
            game.Click("btnContinue");
            Assert.NotNull(game.Line("messageOpponentName"));

            // The tutorial ends with the big menu button and no next round, and afterwards the
            // menu shows no round text.
            game.PlayUntil(() => game.Line("btnMenuBig") != null);
            Assert.Null(game.Line("btnNextRound"));
            game.Click("btnMenuBig");
            Assert.NotNull(game.Line("btnStartBlock"));
            Assert.Null(game.Line("txtBlockRound"));
        }

        [Fact]
        public void DrawTutorialShowsTheDrawHintWithTheBoneyard()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnTutorial");
            game.Click("btnDrawTutorial");
            // The Draw tutorial also deals a fixed hand, compared in dealt order.
            Assert.Equal(new[] { "0-2", "1-3", "4-4", "0-6", "5-5", "4-6", "2-6" }, game.Hand().Select(t => $"{t.a}-{t.b}"));
            game.PlayUntil(() => game.Line("tutorialHintDrawPopup") != null);
            Assert.Equal(new[] { "1-1", "1-3", "1-5", "3-5", "5-5" }, game.Table().Select(t => t.pips).OrderBy(p => p));
            // The boneyard is on screen with the draw hint and stays after its Continue.
            Assert.NotNull(game.Line("boneyard"));
            game.Click("btnContinue");
            Assert.NotNull(game.Line("boneyard"));
        }
    }
}
