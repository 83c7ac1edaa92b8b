using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DominoStars.Core;
using DominoStars.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The player's typed commands, doing the engine's part: game time passes only through them,
    /// in frames of 1/30 s, and clicks reach objects as the engine's event system would send them.
    /// </summary>
    public class Commands
    {
        public const float Frame = 1f / 30f;

        public const string Help = "commands: look, click NAME, click PARENT/NAME, wait SECONDS, key escape, pause, resume, quit";

        /// <summary>
        /// True once the player quit or the game ended the program.
        /// </summary>
        public bool Ended => _quit || Application.HasQuit;

        private bool _quit;

        public string Run(string line)
        {
            var words = line.Trim().Split(' ', 2, System.StringSplitOptions.RemoveEmptyEntries);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words.FirstOrDefault())
            {
                case null:
                    return "";
                case "look":
                    return Look();
                case "click":
                    return Click(argument);
                case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds >= 0f:
                    Engine.Run(seconds, Frame);
                    return "";
                case "key" when argument == "escape":
                    Input.PressKey(KeyCode.Escape);
                    Engine.RunFrame(Frame);
                    return "";
                case "pause":
                case "resume":
                    Engine.SendMessageToAll("OnApplicationPause", words[0] == "pause");
                    return "";
                case "quit":
                    _quit = true;
                    return "";
                default:
                    return Help;
            }
        }

        /// <summary>
        /// The objects on screen, the top first and then those drawn over them: the table while a
        /// game is shown, then every canvas.
        /// </summary>
        public static List<GameObject> Shown()
        {
            var shown = new List<GameObject>();
            if (Scene.GameplayCanvas.activeInHierarchy)
            {
                shown.AddRange(Scene.All(Scene.Table.gameObject).Where(IsShown));
            }
            foreach (var canvas in Engine.Roots.SelectMany(Scene.All).Where(o => o.GetComponent<Canvas>() != null))
            {
                var objects = Scene.All(canvas).Where(IsShown).ToList();
                if (objects.Count > 1)
                {
                    shown.AddRange(objects);
                }
            }
            return shown;
        }

        /// <summary>
        /// Finds the one shown object of that name, or of PARENT/NAME; null with the reason why
        /// not.
        /// </summary>
        public static GameObject Find(string path, out string why) => Find(Shown(), path, out why);

        private static GameObject Find(List<GameObject> shown, string path, out string why)
        {
            var parts = path.Split('/');
            var name = parts.Last();
            var parent = parts.Length > 1 ? parts[parts.Length - 2] : null;
            var found = shown.Where(o => o.name == name && (parent == null || o.transform.parent?.gameObject.name == parent)).ToList();
            why = null;
            if (found.Count == 1)
            {
                return found[0];
            }

            if (found.Count > 1)
            {
                why = $"several objects are named {name}: " + string.Join(", ", found.Select(o => o.transform.parent.gameObject.name + "/" + name));
            }
            else
            {
                why = Engine.Roots.SelectMany(Scene.All).Any(o => o.name == name) ? $"{path} is not shown" : $"nothing is named {path}";
            }
            return null;
        }

        private static string Click(string path)
        {
            var shown = Shown();
            var target = Find(shown, path, out var why);
            if (target == null)
            {
                return why;
            }

            var button = target.GetComponent<Button>();
            var handler = target.GetComponent<IPointerDownHandler>();
            if (button == null && handler == null)
            {
                return $"{path} cannot be clicked";
            }
            if (button != null && !button.interactable)
            {
                return $"{path} is not interactable";
            }
            if (IsBlocked(target, shown))
            {
                return $"{path} is covered by a popup";
            }

            Engine.Guard(() =>
            {
                if (button != null)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    handler.OnPointerDown(new PointerEventData());
                }
            });
            Engine.RunFrame(Frame);
            return "";
        }

        /// <summary>
        /// An active interaction blocker drawn over the object catches its clicks.
        /// </summary>
        private static bool IsBlocked(GameObject target, List<GameObject> shown)
        {
            var index = shown.IndexOf(target);
            return shown.Skip(index + 1).Any(o => o.GetComponent<InteractionBlocker>() != null && !IsUnder(target, o));
        }

        private static bool IsUnder(GameObject o, GameObject ancestor)
        {
            for (var t = o.transform; t != null; t = t.parent)
            {
                if (t.gameObject == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Active, and for a tile of the table: shown there.
        /// </summary>
        private static bool IsShown(GameObject o)
        {
            var tile = o.transform.parent?.gameObject.GetComponent<DominoTile>();
            return o.activeInHierarchy && (o.GetComponent<DominoTile>() == null || o.GetComponentInChildren<SpriteRenderer>() != null) && tile == null;
        }

        public static string Look()
        {
            var text = new StringBuilder();
            var shown = Shown();
            var shownSet = new HashSet<GameObject>(shown);
            foreach (var o in shown)
            {
                // Each canvas and the table start a block, named with their parent.
                var depth = 0;
                for (var t = o.transform.parent; t != null && shownSet.Contains(t.gameObject); t = t.parent)
                {
                    depth++;
                }
                var parent = depth == 0 && o.transform.parent != null ? o.transform.parent.gameObject.name + "/" : "";
                text.Append(new string(' ', 2 * depth)).Append(parent).Append(Describe(o)).Append('\n');
            }

            var target = Scene.CameraTarget.position;
            text.Append(string.Format(CultureInfo.InvariantCulture, "camera: target ({0:0.0#}, {1:0.0#}), size {2:0.0#}\n", target.x, target.y, Scene.MainCamera.orthographicSize));
            var music = Scene.MusicSource;
            text.Append($"sound: music \"{music.clip?.name}\" {(music.isPlaying ? "playing" : "stopped")}, music muted: {YesNo(music.mute)}, effects muted: {YesNo(Scene.SfxSource.mute)}, last effect \"{Scene.SfxSource.lastOneShot?.name}\"");
            return text.ToString();
        }

        private static string Describe(GameObject o)
        {
            var line = new StringBuilder(o.name);
            var text = o.GetComponent<TMP_Text>();
            if (text != null)
            {
                line.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            }
            var button = o.GetComponent<Button>();
            if (button != null)
            {
                line.Append(button.interactable ? " [button]" : " [button off]");
            }
            else if (o.GetComponent<IPointerDownHandler>() != null)
            {
                line.Append(" [button]");
            }

            var image = o.GetComponent<Image>();
            var renderer = o.GetComponent<DominoTile>() != null ? o.GetComponentInChildren<SpriteRenderer>() : o.GetComponent<SpriteRenderer>();
            var sprite = image != null ? image.sprite : renderer?.sprite;
            if (sprite != null)
            {
                line.Append(" sprite=").Append(sprite.name);
            }
            if (o.GetComponent<Graphic>() is Graphic graphic && graphic.color.a < 0.01f)
            {
                line.Append(" (faded)");
            }
            if (renderer != null)
            {
                var p = o.transform.position;
                line.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.0#}, {1:0.0#}) turned {2:0}", p.x, p.y, o.transform.rotation.ZAngle));
            }
            return line.ToString();
        }

        private static string YesNo(bool value) => value ? "yes" : "no";
    }
}
