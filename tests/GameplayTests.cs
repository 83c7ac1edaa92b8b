/*
 * Each test builds a fresh Game with its own save folder, waits past the intro with ToMenu, starts
 * Block, Draw or a tutorial, and then advances the scene with Click, Wait, Move or PlayUntil.
 * Results are checked in two ways: by parsing the look text through Game.Hand, Game.Table and
 * Game.Line, and by reading live components such as PlayerHand, OpponentHand, BoneyardPopup,
 * LineOfPlay and GameMaster. Fits and Line read the open ends of the line of play to decide which
 * tiles are playable. Disposing each Game deletes its folder and asserts that the engine logged no
 * errors.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DominoStars.Core;
using DominoStars.Events;
using DominoStars.Masters;
using DominoStars.UI;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of a game: dealing, playing, the computer's turn, drawing, passing, the line of
    /// play, rounds, the game's end and pause.
    /// </summary>
    public class GameplayTests
    {
        /// <summary>
        /// A tile fits when either of its pips equals the free pips of either open end. For
        /// example, with ends 3 and 6, tile 4-6 fits by its 6 and tile 4-4 does not.
        /// </summary>
        private static bool Fits(int a, int b, LineOfPlayData line)
        {
            var left = line.leftEdgeDominoPlacementData.FreePips;
            var right = line.rightEdgeDominoPlacementData.FreePips;
            return a == left || b == left || a == right || b == right;
        }

        /// <summary>
        /// This looks up the single LineOfPlay anew on every call, so calling it after a move gives
        /// the ends as they are then.
        /// </summary>
        private static LineOfPlayData Line() => Game.Component<LineOfPlay>().LineOfPlayData;

        /// <summary>
        /// The theory runs once per mode; each pair is that mode's start button and the info button
        /// that only that mode shows.
        /// </summary>
        [Theory]
        [InlineData("btnStartBlock", "btnInfoBlock")]
        [InlineData("btnStartDraw", "btnInfoDraw")]
        public void NewGameDealsSevenEachAndTheHigherTileStarts(string start, string info)
        {
            using var game = new Game();
            game.ToMenu();
            game.Click(start);
            Assert.NotNull(game.Line("gameStartPopup"));
            Assert.NotNull(game.Line(info));
            // Exactly one btnInfo match proves that the other mode's info button is absent.
            Assert.Single(Regex.Matches(game.Look(), "btnInfo"));
            var hand = game.Hand();
            var opponent = Game.Component<OpponentHand>().GetAllTiles();
            Assert.Equal(7, hand.Length);
            Assert.Equal(7, opponent.Count);
            // The opponent's seven tiles are drawn face down, so their real pips come from the
            // OpponentHand component.
            Assert.Equal(7, Regex.Matches(game.Look(), @"OpponentDomino\d+ sprite=pack1 tile back").Count);
            // A double-six set has 28 tiles, and 28 less 7 for each side leaves 14 in the
            // boneyard.
            Assert.Equal(14, Game.Component<BoneyardPopup>().VisibleDominoes());
            // No tile may be dealt to both sides.
            Assert.Empty(hand.Select(t => (t.a, t.b)).Intersect(opponent.Select(t => (t.Pips1, t.Pips2))));

            game.Click("btnClose");
            // The starter holds the tile with the higher pip sum, and >= gives a tie to the
            // player. For example, the player's 5-5 against the opponent's 4-6 is 10 against 10,
            // so the player starts.
            var playerStarts = hand.Max(t => t.a + t.b) >= opponent.Max(t => t.Pips1 + t.Pips2);
            // On the player's turn the name message shows and, with the table still empty, every
            // tile in hand is clickable; on the computer's turn both checks are false.
            Assert.Equal(playerStarts, game.Line("messagePlayerName") != null);
            Assert.Equal(playerStarts, game.Hand().All(t => t.on));
        }

        [Fact]
        public void PlayedTileGoesToTheEndItFitsOrTheChosenOne()
        {
            using var game = new Game();
            game.ToMenu();
            // The block tutorial has a fixed deal, which makes exact positions checkable.
            game.Click("btnTutorial");
            game.Click("btnBlockTutorial");
            game.Click("btnClose");
            game.Wait(3);
            // The opening tile is 6-6, upright at the origin.
            Assert.Equal(("6-6", 0f, 0f, 0), game.Table().Single());
            // Only 3-6 fits the 6-6 opening, at either end.
            Assert.Equal(new[] { "PlayerDomino3" }, game.Hand().Where(t => t.on).Select(t => t.name));
            // Run returns the refusal text, whereas Click would fail the test on it.
            Assert.Equal("PlayerDomino1 is not interactable", game.Run("click PlayerDomino1"));
            game.Click("PlayerDomino3");
            // 6-6 is upright with a half width of 0.5, and 3-6 lies across with a half length of
            // 1, so its centre is at ±(0.5 + 1) = ±1.5 on either side.
            Assert.Contains("at (-1.5, 0.0) turned 90", game.Line("leftIndicator"));
            Assert.Contains("at (1.5, 0.0) turned 90", game.Line("rightIndicator"));
            game.Click("leftIndicator");
            game.Wait(1);
            // Choosing one end removes both indicators.
            Assert.Null(game.Line("rightIndicator"));
            Assert.Contains(("3-6", -1.5f, 0f, 90), game.Table());
            // The left end now shows the outer 3 of the 3-6.
            Assert.Equal(3, Line().leftEdgeDominoPlacementData.FreePips);

            // The computer plays 3-4 on the 3; 4-4 then fits that end alone and goes there.
            game.Wait(3);
            // 3-6 spans -2.5 to -0.5, so 3-4 lying across with a half length of 1 centres at -2.5
            // - 1 = -3.5.
            Assert.Contains(("3-4", -3.5f, 0f, -90), game.Table());
            // Hand slot names do not follow pips, so the slot is found by its tile.
            var four = game.Hand().Single(t => t.a == 4 && t.b == 4).name;
            game.Click(four);
            game.Wait(1);
            // A tile that fits only one end is placed without indicators.
            Assert.Null(game.Line("leftIndicator"));
            // 3-4 ends at -4.5, and the upright double adds a half width of 0.5, giving a centre
            // of -5.
            Assert.Contains(("4-4", -5f, 0f, 0), game.Table());
            Assert.Equal(4, Line().leftEdgeDominoPlacementData.FreePips);
            // Placing a double leaves its own pip on that end, and the right end still shows the
            // 6-6.
            Assert.Equal(6, Line().rightEdgeDominoPlacementData.FreePips);
        }

        [Fact]
        public void ComputerPlaysAFittingTileOrPasses()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnStartBlock");
            // The test waits for the player's turn on a non-empty table with at least one playable
            // tile.
            game.PlayUntil(() => game.Table().Length > 0 && game.Line("messagePlayerName") != null && game.Hand().Any(t => t.on));
            game.Click(game.Hand().First(t => t.on).name);
            // Indicators appear only when the tile fits both ends, so TryClick does not fail when
            // they are absent.
            game.TryClick("leftIndicator");
            game.Wait(1);
            // Playing the last tile ends the round, which leaves no computer turn to observe.
            if (game.Hand().Length == 0)
            {
                return;
            }

            Assert.NotNull(game.Line("messageOpponentName"));
            // During the computer's turn the pause button is disabled.
            Assert.Contains("btnPause [button off]", game.Look());
            var line = Line();
            // The ends are copied before the computer moves, because its tile changes one of them.
            var ends = (line.leftEdgeDominoPlacementData.FreePips, line.rightEdgeDominoPlacementData.FreePips);
            // ToList copies the hand as it is before the move, so the Except below can find the
            // tile that left it.
            var before = Game.Component<OpponentHand>().GetAllTiles().ToList();
            var table = game.Table().Length;
            game.Wait(2.5f);
            var played = before.Except(Game.Component<OpponentHand>().GetAllTiles()).ToList();
            // A pass is valid only when no tile the computer held fitted the ends as they were
            // before its turn.
            if (game.Line("messageOpponentPass") != null)
            {
                Assert.Empty(played);
                Assert.DoesNotContain(before, t => Fits(t.Pips1, t.Pips2, line));
            }
            else
            {
                var tile = Assert.Single(played);
                // The played tile shares a pip with one of the ends recorded before the move.
                Assert.True(new[] { tile.Pips1, tile.Pips2 }.Intersect(new[] { ends.Item1, ends.Item2 }).Any());
                Assert.Equal(table + 1, game.Table().Length);
            }
        }

        [Fact]
        public void ComputerDrawsFromTheBoneyardUntilATileFits()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnStartDraw");
            // The test plays until the computer is shown drawing in Draw mode.
            game.PlayUntil(() => game.Line("messageOpponentDrawsFromBoneyard") != null);
            var boneyard = Game.Component<BoneyardPopup>();
            // The same collection is read again after the draws.
            var hand = Game.Component<OpponentHand>().GetAllTiles();
            var start = hand.Count;
            // A drawn tile in flight has left the boneyard and is not yet in the hand.
            var visible = boneyard.VisibleDominoes() + (game.Line("boneyardToHandDomino") != null ? 1 : 0);
            // The test polls every 0.1 s until the drawing message is gone.
            while (game.Line("messageOpponentDrawsFromBoneyard") != null)
            {
                game.Wait(0.1f);
            }
            // For example, 9 visible before and 6 after means 3 tiles were drawn.
            var drawn = visible - boneyard.VisibleDominoes();
            if (game.Line("messageOpponentPass") != null)
            {
                // The computer passes only once the boneyard is empty, and it keeps every tile it
                // drew.
                Assert.Equal(0, boneyard.VisibleDominoes());
                Assert.Equal(start + drawn, hand.Count);
            }
            else
            {
                // It stopped drawing at the first fitting tile and played it.
                Assert.Equal(start + drawn - 1, hand.Count);
            }
        }

        [Fact]
        public void PlayerDrawsFromTheBoneyardUntilATileFits()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnTutorial");
            // The draw tutorial has a fixed deal, so the boneyard counts are known.
            game.Click("btnDrawTutorial");
            // The boneyard opens only when the player has no fitting tile.
            game.PlayUntil(() => game.Line("boneyard") != null);
            Assert.NotNull(game.Line("tutorialHintDrawPopup"));
            Assert.All(game.Hand(), t => Assert.False(t.on));
            var boneyard = Game.Component<BoneyardPopup>();
            Assert.Equal(14, boneyard.VisibleDominoes());
            Assert.Contains("sprite=pack1 tile back", game.Line("BoneyardDomino1"));
            game.Click("btnContinue");
            // drawn counts the draws so far; the loop ends when the boneyard closes.
            for (var drawn = 1; game.Line("boneyard") != null; drawn++)
            {
                // The first clickable boneyard slot is taken from the look output.
                var slot = Regex.Match(game.Look(), @"BoneyardDomino\d+ \[button\]").Value.Split(' ')[0];
                game.Click(slot);
                Assert.Null(game.Line(slot));
                // The 0.3 s pause lets the drawn tile reach the hand before counting.
                game.Wait(0.3f);
                Assert.Equal(14 - drawn, boneyard.VisibleDominoes());
                // Each draw moves one tile: on the third draw there are 11 tiles in the boneyard
                // and 8 in the hand.
                Assert.Equal(5 + drawn, game.Hand().Length);
                var fits = game.Hand().Any(t => Fits(t.a, t.b, Line()));
                // The boneyard stays open exactly as long as no tile in hand fits, and then the
                // fitting tile becomes clickable.
                Assert.Equal(!fits, game.Line("boneyard") != null);
                Assert.Equal(fits, game.Hand().Any(t => t.on));
            }
        }

        [Fact]
        public void BlockPlayerWithNoFittingTilePassesTheTurn()
        {
            using var game = new Game();
            var passed = false;
            var expectPass = false;
            // Handle runs on every NewTurnStarted. It first uses the flag set on the previous
            // event, then sets that flag anew for the current turn. A player turn with no fit on a
            // non-empty line sets expectPass, and a computer turn right after it sets passed.
            void Handle(object sender, bool isPlayerTurn)
            {
                passed |= expectPass && !isPlayerTurn && !Game.Component<LineOfPlay>().IsEmpty();
                var hand = Game.Component<PlayerHand>().GetAllTiles();
                expectPass = isPlayerTurn && !Game.Component<LineOfPlay>().IsEmpty() && !hand.Any(t => Fits(t.Pips1, t.Pips2, Line()));
            }

            // GameEvents is static, so the handler is removed in finally; otherwise it would
            // outlive this game.
            GameEvents.NewTurnStarted += Handle;
            try
            {
                game.ToMenu();
                game.Click("btnStartBlock");
                game.PlayUntil(() => passed);
                Assert.NotNull(game.Line("messageOpponentName"));
                // Block mode passes without opening a boneyard.
                Assert.Null(game.Line("boneyard"));
            }
            finally
            {
                GameEvents.NewTurnStarted -= Handle;
            }
        }

        [Fact]
        public void LineLiesEdgeToEdgeAndTheCameraFollowsIt()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnStartDraw");
            var turned = false;
            // Each iteration covers one round, and the loop ends once game over shows btnRestart.
            while (game.Line("btnRestart") == null)
            {
                game.PlayUntil(() => game.Line("roundResultsPopup") != null);
                // The wait lets the last tile settle before positions are read.
                game.Wait(1);
                var tiles = game.Table();
                // A centre more than half a unit off y = 0 means the line has left its central
                // row.
                turned |= tiles.Any(t => Math.Abs(t.y) > 0.5f);
                (float x0, float y0, float x1, float y1) Box((string pips, float x, float y, int turn) t)
                {
                    // Box gives a tile's bounds: a tile turned ±90 has half extents of 1 by 0.5,
                    // and an upright tile 0.5 by 1. For example, 3-6 at (-1.5, 0) turned 90 gives
                    // (-2.5, -0.5, -0.5, 0.5).
                    var across = Math.Abs(t.turn) == 90;
                    var (w, h) = across ? (1f, 0.5f) : (0.5f, 1f);
                    return (t.x - w, t.y - h, t.x + w, t.y + h);
                }
                foreach (var a in tiles)
                {
                    var touching = 0;
                    foreach (var b in tiles.Where(b => b != a))
                    {
                        var (ax0, ay0, ax1, ay1) = Box(a);
                        var (bx0, by0, bx1, by1) = Box(b);
                        var overlapX = Math.Min(ax1, bx1) - Math.Max(ax0, bx0);
                        var overlapY = Math.Min(ay1, by1) - Math.Max(ay0, by0);
                        // Positive overlap on both axes would mean the interiors overlap, and the
                        // 0.01 margin absorbs float rounding.
                        Assert.False(overlapX > 0.01f && overlapY > 0.01f, $"{a} overlaps {b}");
                        // Edge contact gives an overlap of 0, which still counts as touching.
                        touching += overlapX >= -0.01f && overlapY >= -0.01f ? 1 : 0;
                    }
                    Assert.True(tiles.Length == 1 || touching > 0, $"{a} touches no tile");
                    // Doubles lie across the line: 4-4 is turned unlike a single beside it.
                    if (a.pips[0] == a.pips[2] && tiles.Length > 1)
                    {
                        // Comparing turns modulo 180 treats -90 and 90 as the same orientation.
                        Assert.Contains(tiles, b => b != a && Math.Abs(b.turn) % 180 != Math.Abs(a.turn) % 180);
                    }
                }

                var target = Scene.CameraTarget.position;
                // The camera aims at the middle of the span of tile centres, checked to 2 decimal
                // places.
                Assert.Equal((tiles.Min(t => t.x) + tiles.Max(t => t.x)) / 2f, target.x, 2);
                Assert.Equal((tiles.Min(t => t.y) + tiles.Max(t => t.y)) / 2f, target.y, 2);
                Assert.True(Scene.MainCamera.orthographicSize >= 10f);
                // Play continues until the results close for the next round or game over appears.
                game.PlayUntil(() => game.Line("roundResultsPopup") == null || game.Line("btnRestart") != null);
            }
            // Across the whole game, the line must have turned at least once.
            Assert.True(turned);
        }

        [Fact]
        public void RoundEndScoresTheLosersPipsAndRevealsTheirTiles()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnStartBlock");
            game.PlayUntil(() => game.Line("roundResultsPopup") != null);
            var player = Game.Component<PlayerHand>().GetAllTiles().Sum(t => t.Pips1 + t.Pips2);
            var opponent = Game.Component<OpponentHand>().GetAllTiles();
            var opponentPips = opponent.Sum(t => t.Pips1 + t.Pips2);
            // The player wins the round on fewer or equal pips.
            var playerWon = player <= opponentPips;
            Assert.Contains("[button off]", game.Line("btnNextRound"));
            // Move clicks only lines marked [button], so it waits here until btnNextRound is
            // enabled.
            game.PlayUntil(() => game.Line("btnNextRound").Contains("[button]"));

            var bar = playerWon ? "playerScoreBar" : "opponentScoreBar";
            var score = playerWon ? opponentPips : player;
            // The value line is taken as the third line after the winner's score bar in the look
            // output.
            var value = game.Look().Split('\n').SkipWhile(l => !l.Contains(bar)).Skip(3).First();
            // The winner scores the loser's pips: for example, when the player wins against 23
            // opponent pips, the bar shows "23 / 100".
            Assert.Contains($"txtValue \"{score} / 100\"", value);
            Assert.Equal(score.ToString(), game.Text(playerWon ? "txtPlayerScore" : "txtOpponentScore"));
            Assert.NotNull(game.Line(playerWon ? "msgPerfect" : "msgYouLostRound"));
            var revealed = Regex.Matches(game.Look(), (playerWon ? "Opponent" : "Player") + @"RemainingTile\d+ sprite=pack1 tile (\d-\d)").Select(m => m.Groups[1].Value);
            var loser = playerWon ? opponent : Game.Component<PlayerHand>().GetAllTiles();
            // The loser's tiles are revealed in their hand order.
            Assert.Equal(loser.Select(t => $"{t.Pips1}-{t.Pips2}"), revealed);

            game.Click("btnNextRound");
            Assert.Null(game.Line("roundResultsPopup"));
            Assert.Equal(7, game.Hand().Length);
            // The next round deals 7 new tiles and advances the counter to 2.
            Assert.Equal(2, GameMaster.Instance.BlockGameState.CurrentRound);
        }

        [Fact]
        public void GameEndPaysCoinsAndClearsTheSavedGame()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnStartDraw");
            game.PlayUntil(() => game.Line("btnRestart") != null);
            var player = int.Parse(game.Text("txtPlayerScore"));
            var opponent = int.Parse(game.Text("txtOpponentScore"));
            // A winning player, at 100 or more, earns 1000 for a shutout and otherwise 200 less
            // the opponent's score; a losing player earns its own score. For example, 104 against
            // 40 pays 160, and a loss at 55 pays 55.
            var coins = player >= 100 ? (opponent == 0 ? 1000 : 200 - opponent) : player;
            Assert.Equal(coins, GameMaster.Instance.PlayerCoins);
            Assert.Equal($"{coins} <sprite=coin>", game.Text("txtCoinReward"));
            Assert.Equal(player >= 100 ? "You win!" : "You lose", game.Text("txtRound"));
            // A round counter of 0 means the saved Draw game was cleared.
            Assert.Equal(0, GameMaster.Instance.DrawGameState.CurrentRound);

            game.PlayUntil(() => game.TryClick("btnMenu"));
            game.Wait(1);
            Assert.Equal(coins.ToString(), game.Text("txtCoins"));
            Assert.Null(game.Line("txtDrawRound"));

            // The second Game reloads from the same folder and does not own it; the first Game,
            // disposed last, deletes it.
            using var again = new Game(game.SaveFolder);
            again.ToMenu();
            Assert.Equal(coins.ToString(), again.Text("txtCoins"));
            Assert.Null(again.Line("txtDrawRound"));
            again.Click("btnStartDraw");
            // Because the save was cleared, the start button skips the continue prompt.
            Assert.Null(again.Line("continueGamePopup"));
            Assert.NotNull(again.Line("gameStartPopup"));
        }

        [Fact]
        public void PauseOpensOnThePlayersTurnAndRestartsOrLeaves()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnStartBlock");
            game.Click("btnClose");
            // The pause button is disabled on the computer's turn.
            game.PlayUntil(() => game.Line("btnPause [button off]") != null);
            Assert.Equal("btnPause is not interactable", game.Run("click btnPause"));
            game.PlayUntil(() => game.TryClick("btnPause"));
            Assert.NotNull(game.Line("pausePopup"));
            game.Click("pausePopup/btnContinue");
            Assert.Null(game.Line("pausePopup"));

            game.Run("pause");
            Assert.NotNull(game.Line("pausePopup"));
            var look = game.Look();
            game.Wait(5);
            // An unchanged look after 5 s shows that time stood still while paused.
            Assert.Equal(look, game.Look());
            game.Run("resume");
            Assert.Equal(1f, Time.timeScale);

            game.Click("pausePopup/btnRestart");
            Assert.NotNull(game.Line("confirmRestartPopup"));
            game.Click("confirmRestartPopup/btnYes");
            Assert.NotNull(game.Line("gameStartPopup"));
            // Restarting deals anew in the same mode, with the scores reset to 0.
            Assert.Equal(7, game.Hand().Length);
            Assert.Equal("0", game.Text("txtPlayerScore"));
            Assert.NotNull(game.Line("btnInfoBlock"));

            game.Click("btnClose");
            game.PlayUntil(() => game.Line("btnPause [button]") != null);
            // On the player's turn, Escape opens the pause popup.
            game.Run("key escape");
            game.Click("pausePopup/btnMenu");
            Assert.NotNull(game.Line("btnStartBlock"));
            // Leaving to the menu removes the gameplay canvas.
            Assert.Null(game.Line("gameplayUI/canvasGO"));
        }
    }
}
