using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class Explore3
    {
        private readonly ITestOutputHelper _out;
        public Explore3(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void Overlaps()
        {
            int rounds = 0, maxTiles = 0;
            for (var g = 0; g < 15; g++)
            {
                using var game = new Game();
                game.ToMenu();
                game.Click("btnStartDraw");
                for (var i = 0; i < 4000 && game.Line("btnRestart") == null; i++)
                {
                    if (game.Line("roundResultsPopup") != null)
                    {
                        var tiles = Regex.Matches(game.Look(), @"tile (\d-\d) at \((-?[\d.]+), (-?[\d.]+)\) turned (-?\d+)")
                            .Select(m => (n: m.Groups[1].Value, x: float.Parse(m.Groups[2].Value), y: float.Parse(m.Groups[3].Value), r: int.Parse(m.Groups[4].Value))).ToList();
                        maxTiles = Math.Max(maxTiles, tiles.Count);
                        rounds++;
                        foreach (var a in tiles)
                        foreach (var b in tiles)
                        {
                            if (a.n.CompareTo(b.n) >= 0) continue;
                            float aw = Math.Abs(a.r) == 90 ? 1 : 0.5f, ah = Math.Abs(a.r) == 90 ? 0.5f : 1;
                            float bw = Math.Abs(b.r) == 90 ? 1 : 0.5f, bh = Math.Abs(b.r) == 90 ? 0.5f : 1;
                            var ox = Math.Min(a.x + aw, b.x + bw) - Math.Max(a.x - aw, b.x - bw);
                            var oy = Math.Min(a.y + ah, b.y + bh) - Math.Max(a.y - ah, b.y - bh);
                            if (ox > 0.01 && oy > 0.01) { _out.WriteLine(game.Look()); Assert.Fail($"{a} overlaps {b}"); }
                        }
                        while (game.Line("roundResultsPopup") != null && game.Line("btnRestart") == null) game.Move();
                    }
                    else game.Move();
                }
            }
            _out.WriteLine($"rounds {rounds}, max tiles {maxTiles}");
        }
    }
}
