using System.Diagnostics;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class Explore
    {
        private readonly ITestOutputHelper _out;
        public Explore(ITestOutputHelper o) { _out = o; }

        [Theory]
        [InlineData("btnStartBlock")]
        [InlineData("btnStartDraw")]
        public void FullGame(string start)
        {
            var sw = Stopwatch.StartNew();
            using var game = new Game();
            game.ToMenu();
            game.Click(start);
            for (var i = 0; i < 3000 && game.Line("btnRestart") == null; i++)
            {
                game.Move();
            }
            _out.WriteLine(game.Look());
            _out.WriteLine(sw.Elapsed.ToString());
            Assert.NotNull(game.Line("btnRestart"));
        }
    }
}
