using System;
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
        /// Pips of the tiles in the player's hand, from the sprites shown there.
        /// </summary>
        public (string name, int a, int b)[] Hand() => Enumerable.Range(1, 21).Select(i => "PlayerDomino" + i)
            .Select(n => (n, m: Regex.Match(Line(n) ?? "", @"tile (\d)-(\d)")))
            .Where(t => t.m.Success).Select(t => (t.n, int.Parse(t.m.Groups[1].Value), int.Parse(t.m.Groups[2].Value))).ToArray();

        /// <summary>
        /// Makes the player's next move: the next round, a fitting tile, a boneyard draw, or the
        /// left end; otherwise lets time pass.
        /// </summary>
        public void Move()
        {
            var options = new[] { "btnNextRound", "btnClose", "leftIndicator", "btnContinue" }
                .Concat(Enumerable.Range(1, 21).Select(i => "PlayerDomino" + i));
            if (options.Any(TryClick))
            {
                return;
            }
            // A drawn tile is let fly to the hand before the next draw.
            Wait(Enumerable.Range(1, 14).Any(i => TryClick("BoneyardDomino" + i)) ? 0.3f : 0.5f);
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
