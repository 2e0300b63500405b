/*
 * Drives the game from a console: it registers the scenes, queues build index 0 and runs 0.1
 * seconds of the engine so that scene is in place before any input is read. A background thread
 * queues standard input line by line. The main loop runs one queued line at a time through
 * Command, and runs frames in 0.05-second slices while no line is waiting. It stops when input
 * ends, a command returns false or the engine quits. Commands reach only active GameObjects found
 * by name, and Show prints them as indented text.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// The start: a console player that does the host's part, as Unity's player and editor do. It
    /// builds the scenes, loads build index 0, runs the frame loop and takes one command a line from
    /// standard input (at its end it quits).
    /// </summary>
    public static class GP_Player
    {
        public static void Main()
        {
            GP_Scenes.Register();
            SceneManager.LoadScene(0);
            Engine.Run(0.1f);
            // Input is read on its own thread so the frame loop keeps running while no line has
            // arrived; IsBackground lets the process end once Main returns, even while that thread
            // waits on ReadLine.
            BlockingCollection<string> lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                // After input ends, lines already queued are still taken first, because
                // IsCompleted is only true once the collection is both closed and empty.
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            while (!Engine.IsQuitting)
            {
                if (lines.TryTake(out string line))
                {
                    if (!Command(line))
                    {
                        break;
                    }
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
                else
                {
                    Engine.Run(0.05f);
                }
            }
        }

        /// <summary>
        /// Runs one command and a few frames after it; false when the player should quit.
        /// </summary>
        public static bool Command(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click":
                    Button button = Find(rest)?.GetComponent<Button>();
                    if (button == null)
                    {
                        Console.WriteLine("No active button: " + rest);
                        break;
                    }
                    Engine.Run(0.05f, button.onClick.Invoke);
                    break;
                case "type":
                    string[] args = rest.Split(' ', 2);
                    TMP_InputField input = Find(args[0])?.GetComponent<TMP_InputField>();
                    if (input == null)
                    {
                        Console.WriteLine("No active input field: " + args[0]);
                        break;
                    }
                    Engine.Run(0.05f, () => input.text = args.Length > 1 ? args[1] : "");
                    break;
                case "wait":
                    // The invariant culture makes "0.5" parse the same under every system locale;
                    // text that is not a number makes float.Parse throw.
                    Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "load":
                    Engine.Run(0.05f, () => SceneManager.LoadScene(rest));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return false;
                case "":
                    break;
                default:
                    Console.WriteLine("Commands: click NAME, type NAME TEXT, wait SECONDS, load SCENE, show, quit");
                    break;
            }
            // Even a successful command ends the player if it made the engine quit.
            return !Engine.IsQuitting;
        }

        /// <summary>
        /// The active GameObject of that name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            // The first match in Engine.GameObjects order wins; inactive objects with the same
            // name are skipped.
            return Engine.GameObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// The screen as text: the scene, then each active GameObject with its sprite, text and
        /// anchoredPosition where it has them.
        /// </summary>
        private static void Show()
        {
            Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
            foreach (GameObject obj in Engine.GameObjects.Where(o => o.activeInHierarchy))
            {
                string line = obj.name;
                // Two spaces are added for each level, the object itself included, so a root
                // object is indented by two spaces and its child by four.
                for (Transform parent = obj.transform; parent != null; parent = parent.parent)
                {
                    line = "  " + line;
                }
                Sprite sprite = obj.GetComponent<Image>()?.sprite;
                if (sprite != null)
                {
                    line += " sprite=" + sprite.name;
                }
                // A TMP_Text value is preferred; the input field's text is used only when there is
                // no TMP_Text component.
                string text = obj.GetComponent<TMP_Text>()?.text ?? obj.GetComponent<TMP_InputField>()?.text;
                if (!string.IsNullOrEmpty(text))
                {
                    line += " text=\"" + text.Replace("\n", "\\n") + "\"";
                }
                Vector2 position = ((RectTransform)obj.transform).anchoredPosition;
                // A zero anchoredPosition is left out, which keeps the listing short.
                if (position.x != 0 || position.y != 0)
                {
                    line += " position=" + position;
                }
                Console.WriteLine(line);
            }
        }
    }
}
