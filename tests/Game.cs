using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The start program's scene, driven with a player's commands, with a save folder of its own.
    /// </summary>
    public sealed class Game : IDisposable
    {
        public readonly string SaveFolder;
        private readonly Commands _commands = new Commands();
        private readonly bool _ownFolder;

        public Game(string saveFolder = null)
        {
            _ownFolder = saveFolder == null;
            SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "dominoes-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
            Scene.Load();
        }

        public string Run(string command) => _commands.Run(command);

        public void Wait(float seconds) => Run(FormattableString.Invariant($"wait {seconds}"));

        /// <summary>
        /// Clicks and fails the test when the click does not go through.
        /// </summary>
        public void Click(string path) => Assert.Equal("", Run("click " + path));

        public bool TryClick(string path) => Run("click " + path) == "";

        public GameObject Find(string path) => Commands.Find(path, out _);

        public T Get<T>(string path) => Find(path).GetComponent<T>();

        public string Look() => Run("look");

        /// <summary>
        /// The line of the look output for that object, or null when it is not shown.
        /// </summary>
        public string Line(string name) => Look().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l == name || l.StartsWith(name + " "));

        public string Text(string name) => Regex.Match(Line(name) ?? "", "\"(.*?)\"").Groups[1].Value;

        public void ToMenu() => Wait(10);

        /// <summary>
        /// Pips of the tiles in the player's hand, from the sprites shown there, and whether each
        /// can be clicked.
        /// </summary>
        public (string name, int a, int b, bool on)[] Hand() => Regex.Matches(Look(), @"(PlayerDomino\d+) \[button( off)?\] sprite=pack\d tile (\d)-(\d)")
            .Select(m => (m.Groups[1].Value, int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value), !m.Groups[2].Success)).ToArray();

        /// <summary>
        /// The one component of that type in the scene.
        /// </summary>
        public static T Component<T>() => Engine.Roots.SelectMany(Scene.All).Select(o => o.GetComponent<T>()).First(c => c != null);

        /// <summary>
        /// The tiles on the table: pips, position and turn, from the look output.
        /// </summary>
        public (string pips, float x, float y, int turn)[] Table() => Regex.Matches(Look(), @"DominoTile\(Clone\) sprite=pack\d tile (\d-\d) at \((-?[\d.]+), (-?[\d.]+)\) turned (-?\d+)")
            .Select(m => (m.Groups[1].Value, float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture), int.Parse(m.Groups[4].Value))).ToArray();

        /// <summary>
        /// Makes the player's next move: the next round or game, a fitting tile, the left end or
        /// a boneyard draw; otherwise lets time pass.
        /// </summary>
        public void Move()
        {
            var clickable = Look().Split('\n').Where(l => l.Contains("[button]")).Select(l => l.Trim().Split(' ')[0]).ToList();
            foreach (var name in new[] { "btnNextRound", "roundResultsPopup/btnRestart", "btnClose", "leftIndicator", "btnContinue" }.Concat(clickable.Where(n => n.StartsWith("PlayerDomino"))))
            {
                if (clickable.Contains(name.Split('/').Last()) && TryClick(name))
                {
                    return;
                }
            }
            // A drawn tile is let fly to the hand before the next draw.
            var draw = clickable.FirstOrDefault(n => n.StartsWith("BoneyardDomino"));
            Wait(draw != null && TryClick(draw) ? 0.3f : 0.5f);
        }

        /// <summary>
        /// Plays on until the condition holds; fails when it never does.
        /// </summary>
        public void PlayUntil(Func<bool> condition, int moves = 3000)
        {
            for (var i = 0; i < moves; i++)
            {
                if (condition())
                {
                    return;
                }
                Move();
            }
            Assert.Fail("the game never came there");
        }

        public void Dispose()
        {
            if (_ownFolder && Directory.Exists(SaveFolder))
            {
                Directory.Delete(SaveFolder, true);
            }
            Assert.Empty(Engine.Errors);
        }
    }
}
