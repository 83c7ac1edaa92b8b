using System.Globalization;
using System.Linq;
using static System.FormattableString;
using DominoStars.Core;
using DominoStars.Masters;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on, each from a game state set up in the menu and continued.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Sets up the saved Block game: the player's tiles, the computer's, the tiles on the table
        /// as "pips x y turn" and its open ends, then continues it from the menu.
        /// </summary>
        private static void Continue(Game game, string player, string opponent, string[] table, LineOfPlayData line, int playerScore = 0, int opponentScore = 0)
        {
            game.ToMenu();
            var state = GameMaster.Instance.BlockGameState;
            state.SetRoundValues(1, playerScore, opponentScore);
            state.SetPlayerTurn(true);
            state.SetLineOfPlayData(line);
            foreach (var (a, b) in Tiles(player))
            {
                state.SetDominoTileToPlayerHand(a, b);
            }
            foreach (var (a, b) in Tiles(opponent))
            {
                state.SetDominoTileToOpponentHand(a, b);
            }
            foreach (var tile in table.Select(t => t.Split(' ')))
            {
                var (a, b) = Tiles(tile[0]).Single();
                state.SetDominoTileToLineOfPlay(a, b, new Vector3(Number(tile[1]), Number(tile[2]), 0f), Quaternion.Euler(0f, 0f, Number(tile[3])));
            }
            game.Click("btnStartBlock");
            game.Click("btnContinue");
        }

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        private static (int, int)[] Tiles(string tiles) => tiles.Split(' ').Select(t => (t[0] - '0', t[2] - '0')).ToArray();

        private static DominoPlacementData End(string pips, float x, float y, int free) => new DominoPlacementData
        {
            Pips1 = pips[0] - '0',
            Pips2 = pips[2] - '0',
            Position = new Vector3(x, y, 0f),
            Pips1Direction = pips[0] == pips[2] ? DominoPipsDirection.Up : DominoPipsDirection.Right,
            FreePips = free
        };

        /// <summary>
        /// A full central row turns the right end down and the left end up; a double at the corner
        /// stays in the row; a full column turns into a row, where a double stays in the column.
        /// </summary>
        [Theory]
        [InlineData(true, 4f, 0f, TileToTileDirection.RightToRight, 0, "1-4", 5.5f, -0.5f, false)]
        [InlineData(true, 4f, 0f, TileToTileDirection.RightToRight, 0, "4-4", 5.5f, 0f, false)]
        [InlineData(false, -4f, 0f, TileToTileDirection.LeftToLeft, 0, "1-4", -5.5f, 0.5f, false)]
        [InlineData(true, 5.5f, -4.5f, TileToTileDirection.DownToDown, 6, "1-4", 5f, -6f, true)]
        [InlineData(true, 5.5f, -4.5f, TileToTileDirection.DownToDown, 6, "4-4", 5.5f, -6f, true)]
        public void LineTurnsAtItsSizeLimits(bool right, float x, float y, TileToTileDirection direction, int column, string tile, float expectedX, float expectedY, bool lying)
        {
            using var game = new Game();
            var open = End("3-4", x, y, 4);
            var other = End("6-6", right ? -4f : 4f, 0f, 6);
            var line = new LineOfPlayData
            {
                leftEdgeDominoPlacementData = right ? other : open,
                rightEdgeDominoPlacementData = right ? open : other,
                nextLeftTileDirection = right ? TileToTileDirection.LeftToLeft : direction,
                nextRightTileDirection = right ? direction : TileToTileDirection.RightToRight,
                centralRowSize = 9,
                rightEdgeRightColumnSize = column
            };
            Continue(game, tile + " 0-0", "2-2", new[] { Invariant($"3-4 {x} {y} {(column > 0 ? 0 : 90)}"), Invariant($"6-6 {other.Position.x} 0 0") }, line);

            Assert.False(game.Hand().Single(t => t.a == 0).on);
            game.Click(game.Hand().Single(t => t.a != 0).name);
            game.Wait(1);
            var placed = game.Table().Single(t => t.pips == tile);
            Assert.Equal((expectedX, expectedY), (placed.x, placed.y));
            Assert.Equal(lying, System.Math.Abs(placed.turn) == 90);
        }

        /// <summary>
        /// Both sides pass; the side with fewer pips, or the player on a tie, scores the other's
        /// pips; at 100 the winner gets 200 less the loser's score, 1000 for a shutout, and a
        /// losing player its own score.
        /// </summary>
        [Theory]
        [InlineData("1-2 3-3", "4-5", 10, 20, 19, 20, 0)]
        [InlineData("5-6", "1-2", 10, 20, 10, 31, 0)]
        [InlineData("1-2 3-3", "4-5", 95, 40, 104, 40, 160)]
        [InlineData("1-2 3-3", "4-5", 95, 0, 104, 0, 1000)]
        [InlineData("5-6", "1-2", 55, 95, 55, 106, 55)]
        public void BlockedRoundScoresTheHigherHandsPipsAndGameEndPaysCoins(string player, string opponent, int playerScore, int opponentScore, int playerAfter, int opponentAfter, int coins)
        {
            using var game = new Game();
            var zero = End("0-0", 0f, 0f, 0);
            Continue(game, player, opponent, new[] { "0-0 0 0 0" }, new LineOfPlayData { leftEdgeDominoPlacementData = zero, rightEdgeDominoPlacementData = zero, centralRowSize = 1 }, playerScore, opponentScore);
            game.Wait(5);
            Assert.NotNull(game.Line("roundResultsPopup"));
            Assert.Equal(playerAfter.ToString(), game.Text("txtPlayerScore"));
            Assert.Equal(opponentAfter.ToString(), game.Text("txtOpponentScore"));
            Assert.Equal(coins, GameMaster.Instance.PlayerCoins);
            var gameOver = playerAfter >= 100 || opponentAfter >= 100;
            Assert.Equal(gameOver, game.Line("btnRestart") != null);
            Assert.Equal(gameOver ? 0 : 1, GameMaster.Instance.BlockGameState.CurrentRound);
        }

        [Fact]
        public void OnATieOfTheHighestTilesThePlayerStarts()
        {
            using var game = new Game();
            game.ToMenu();
            game.Click("btnStartBlock");
            for (var deal = 0; deal < 200; deal++)
            {
                var player = Game.Component<PlayerHand>().GetMostTilePips();
                if (player == Game.Component<OpponentHand>().GetMostTilePips())
                {
                    game.Click("btnClose");
                    Assert.NotNull(game.Line("messagePlayerName"));
                    return;
                }
                game.PlayUntil(() => game.TryClick("btnPause"));
                game.Click("pausePopup/btnRestart");
                game.Click("confirmRestartPopup/btnYes");
            }
            Assert.Fail("no deal gave both hands the same highest tile");
        }
    }
}
