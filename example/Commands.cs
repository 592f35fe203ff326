/*
 * Reads one typed command at a time and turns it into engine frames: Run splits and dispatches the
 * line, Wait and the touch commands call Frame, which passes touches to Engine and runs a frame,
 * and Show reports what is live. Objects are found by name among active scene objects, and buttons
 * and texts must also project inside the screen through the camera named UICamera. Lookup failures
 * throw ArgumentException, which Run prints like a missing or malformed argument, without ending
 * the game. When Paced is set, Frame sleeps so that game time does not run ahead of the wall
 * clock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The typed commands: the engine's part of running frames and passing on a player's clicks
    /// and touches, and a look at what is on screen.
    /// </summary>
    public static class Commands
    {
        /// <summary>Whether frames keep pace with the clock, as on a device.</summary>
        public static bool Paced;

        /// <summary>Runs one command line; false when the game should end.</summary>
        public static bool Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped silently and never echoed, so a
            // script of commands can carry comments.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                // Too few words throw IndexOutOfRangeException, a bad number throws
                // FormatException, and an unknown name throws ArgumentException, and all three are
                // caught below. Extra words are ignored.
                switch (words[0])
                {
                    case "wait":
                        Wait(Number(words[1]));
                        break;
                    case "click":
                        Click(words[1]);
                        break;
                    case "tap":
                        Tap(words[1]);
                        break;
                    case "hold":
                        Hold(words[1], Number(words[2]), Number(words[3]), Number(words[4]));
                        break;
                    case "show":
                        Console.Write(Show());
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine("Commands: wait <seconds>, click <object>, tap <object>, hold <object> <dx> <dy> <seconds>, show, quit");
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                // Run still returns true, so a mistyped command does not end the game.
                Console.WriteLine(e.Message);
            }
            return true;
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
        /// </summary>
        private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

        /// <summary>Runs frames for the given seconds.</summary>
        public static void Wait(float seconds)
        {
            // The 1e-4 s margin stops the loop once game time reaches the end, allowing for float
            // rounding, instead of running one more frame. Zero or negative seconds run no frame.
            float end = Time.realtimeSinceStartup + seconds - 1e-4f;
            while (Time.realtimeSinceStartup < end)
            {
                Frame();
            }
        }

        /// <summary>
        /// Wall-clock reference for pacing. clockStart stays -1 until the first paced frame.
        /// </summary>
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static float clockStart = -1;

        private static void Frame(params Touch[] touches)
        {
            Engine.SetTouches(touches);
            Engine.Frame();
            if (!Paced)
            {
                return;
            }
            // On the first paced frame, clockStart records game time minus wall time. For example,
            // game time 2.0 with the stopwatch at 0.5 gives 1.5; later, game time 3.0 with the
            // stopwatch at 1.2 leaves ahead at 0.3, so the thread sleeps 0.3 s.
            if (clockStart < 0)
            {
                clockStart = Time.realtimeSinceStartup - (float)clock.Elapsed.TotalSeconds;
            }
            float ahead = Time.realtimeSinceStartup - clockStart - (float)clock.Elapsed.TotalSeconds;
            if (ahead > 0)
            {
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }

        /// <summary>
        /// The camera is looked up by name on every call, so it follows whichever scene is loaded.
        /// It is null when no such object exists.
        /// </summary>
        private static Camera UiCamera
        {
            get
            {
                var camera = GameObject.Find("UICamera");
                return camera == null ? null : camera.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// Only the object's position is tested, inclusively against the screen edges. Without a UI
        /// camera, nothing counts as on screen.
        /// </summary>
        private static bool OnScreen(Transform transform)
        {
            Camera camera = UiCamera;
            if (camera == null)
            {
                return false;
            }
            Vector3 p = camera.WorldToScreenPoint(transform.position);
            return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }

        private static IEnumerable<T> Live<T>() where T : Component
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());
        }

        /// <summary>Clicks the named button on screen, then runs a frame.</summary>
        public static void Click(string name)
        {
            // When several buttons share a name, the first one on screen wins. After the click,
            // one frame runs so its effects are processed before the next command.
            var button = Live<tk2dUIItem>().FirstOrDefault(b => b.name == name && OnScreen(b.transform));
            if (button == null)
            {
                throw new ArgumentException("No button named " + name + " on screen.");
            }
            button.SimulateClick();
            Frame();
        }

        private static Vector2 ScreenPoint(string name)
        {
            // A GUITexture is matched by name alone, without the on-screen test. Its transform
            // position is a fraction of the screen and its inset is in pixels: at 1280 x 720,
            // position (0.1, 0.15) with inset (-50, -50, 100, 100) gives (128, 108).
            var joystick = Live<GUITexture>().FirstOrDefault(g => g.name == name);
            if (joystick != null)
            {
                Rect inset = joystick.pixelInset;
                return new Vector2(inset.x + inset.width / 2 + joystick.transform.position.x * Screen.width,
                    inset.y + inset.height / 2 + joystick.transform.position.y * Screen.height);
            }
            var target = Live<Collider>().FirstOrDefault(c => c.name == name && OnScreen(c.transform));
            if (target == null)
            {
                throw new ArgumentException("Nothing named " + name + " on screen to touch.");
            }
            return UiCamera.WorldToScreenPoint(target.bounds.center);
        }

        /// <summary>A finger touches the named object and lifts at once.</summary>
        public static void Tap(string name)
        {
            // With zero seconds the Moved loop never runs, so a tap is one Began frame followed by
            // one Ended frame.
            Hold(name, 0, 0, 0);
        }

        /// <summary>A finger touches the named object, moves by dx, dy and stays there for the seconds, then lifts.</summary>
        public static void Hold(string name, float dx, float dy, float seconds)
        {
            Vector2 start = ScreenPoint(name);
            Vector2 end = start + new Vector2(dx, dy);
            Frame(new Touch { fingerId = 1, position = start, phase = TouchPhase.Began, tapCount = 1 });
            float until = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < until)
            {
                // deltaPosition is the whole offset from the start, not the step since the last
                // frame. For example, dx 50 from (128, 108) gives position (178, 108) and delta
                // (50, 0).
                Frame(new Touch { fingerId = 1, position = end, deltaPosition = end - start, phase = TouchPhase.Moved, tapCount = 1 });
            }
            Frame(new Touch { fingerId = 1, position = end, phase = TouchPhase.Ended, tapCount = 1 });
        }

        /// <summary>What is on screen now: texts, buttons and the living characters with their health.</summary>
        public static string Show()
        {
            var hero = HeroInformation.Hero;
            var lines = new List<string>
            {
                "Scene " + Application.loadedLevelName + ", time scale " + Time.timeScale,
                string.Format("Hero: level {0}, experience {1}, coins {2}, gems {3}, health potions {4}, mana potions {5}, weapon {6}, shield {7}",
                    hero.Level, hero.Experience, hero.Money, hero.Gems, hero.HealthCount, hero.ManaCount, hero.Weapon.Header, hero.Shield.Header)
            };
            // Empty texts are skipped, and line breaks are flattened so that each text stays on
            // one output line.
            var texts = Live<tk2dTextMesh>().Where(t => !string.IsNullOrEmpty(t.CommittedText) && OnScreen(t.transform));
            lines.AddRange(texts.Select(t => "  " + t.name + ": " + t.CommittedText.Replace("\r\n", " ").Replace("\n", " ")));
            // Joysticks are listed without the on-screen test. Distinct drops a name that appears
            // more than once.
            var buttons = Live<tk2dUIItem>().Where(b => OnScreen(b.transform)).Select(b => b.name)
                .Concat(Live<MenuButton>().Where(b => OnScreen(b.transform)).Select(b => b.name))
                .Concat(Live<Joystick>().Select(j => j.name));
            lines.Add("Buttons: " + string.Join(", ", buttons.Distinct()));
            // Dead characters are left out. Health is rounded to whole numbers, and the position
            // shows x and z, the ground plane.
            foreach (var character in Live<HealthScript>().Where(h => !h.IsDie))
            {
                Vector3 p = character.transform.position;
                lines.Add(string.Format(CultureInfo.InvariantCulture, "  {0}: health {1:0}/{2:0} at ({3:0.0}, {4:0.0})", character.name, character.Health, character.StartHealth, p.x, p.z));
            }
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }
    }
}
