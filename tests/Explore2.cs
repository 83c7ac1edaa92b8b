using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class Explore2
    {
        private readonly ITestOutputHelper _out;
        public Explore2(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void ContinueEmptyLine()
        {
            string folder = null;
            for (var attempt = 0; attempt < 20; attempt++)
            {
                using var game = new Game(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dtest-" + attempt + System.Guid.NewGuid()));
                game.ToMenu();
                game.Click("btnStartBlock");
                game.Click("btnClose");
                if (game.Line("PlayerDomino1").Contains("[button]")) { folder = game.SaveFolder; break; }
            }
            Assert.NotNull(folder);
            using (var again = new Game(folder))
            {
                again.ToMenu();
                _out.WriteLine(again.Look());
                again.Click("btnStartBlock");
                again.Click("btnContinue");
                again.Wait(1);
                _out.WriteLine(again.Look());
                again.Click("PlayerDomino1");
                again.Wait(1);
                _out.WriteLine(again.Look());
            }
        }
    }
}
