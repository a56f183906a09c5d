/*
 * The host: the engine's, the touch screen's and the camera tracker's part. It loads the scene,
 * runs its first frame and then reads one command a line from standard input. Game time moves
 * only with the commands: each runs the frames it needs (one at least), `wait` runs that many
 * seconds of frames at 60 a second.
 */
using System;
using System.Globalization;
using System.Linq;
using Assets.Code;
using Mowbol.Unity.Core.Audio;
using Mowbol.Unity.Core.Director;
using Mowbol.Unity.InputManagement;
using Mowbol.Unity.UI;
using UnityEngine;
using Vuforia;

namespace Example
{
    /// <summary>
    /// Drives the game from standard input without real touches or a camera feed. found, lost,
    /// flick and wait act and then step the engine at least one frame. tap and click do the same
    /// only when their button is found. show, blank lines, refused arguments and unknown commands
    /// leave game time where it was.
    /// </summary>
    public static class Program
    {
        #region Constants

        /// <summary>
        /// These are whole-argument flags read in Main. Their presence turns on the play panel's
        /// UseTracers and ShowShowParameters through Scene.Load.
        /// </summary>
        private const string OPTION_TRACERS = "--tracers";
        private const string OPTION_TUNING = "--tuning";
        private const string HELP = "Commands: tap NAME | click TEXT | found X Y Z | lost | flick X1 Y1 X2 Y2 FRAMES | wait SECONDS | show | quit";
        /// <summary>
        /// Frames per game second for wait: wait 1.5 runs Math.Round(1.5 * 60) = 90 frames.
        /// </summary>
        private const int FRAMES_PER_SECOND = 60;

        #endregion

        #region Properties

        /// <summary>
        /// Looked up by name on every use and never cached, so it follows the image target that the
        /// latest Scene.Load built.
        /// </summary>
        private static TrackableBehaviour Target
        {
            get { return GameObject.Find(Scene.IMAGE_TARGET).GetComponent<TrackableBehaviour>(); }
        }

        #endregion

        #region Methods(Public)

        public static void Main(string[] args)
        {
            Scene.Load(args.Contains(OPTION_TRACERS), args.Contains(OPTION_TUNING));
            Console.WriteLine(HELP);
            string line;
            // Stops at end of input, when ReadLine gives null, or when Execute returns false for
            // quit.
            while ((line = Console.ReadLine()) != null && Execute(line))
            {
            }
        }

        /// <summary>
        /// Carries out one command line; false when it asks to quit.
        /// </summary>
        public static bool Execute(string line)
        {
            // Only spaces separate words, and runs of them give no empty words. A tab stays inside
            // a word, so "wait" followed by a tab and 2 is an unknown command.
            var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Everything after the command word, with inner spacing kept: "  click  How To Play "
            // gives words[0] "click" and argument "How To Play". Button names and labels are
            // matched against this whole string.
            var argument = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : string.Empty;
            float[] numbers;
            // A blank or all-space line has no words and switches on the empty string.
            switch (words.Length == 0 ? string.Empty : words[0])
            {
                case "":
                    return true;
                case "quit":
                    return false;
                case "tap":
                    Tap(argument);
                    break;
                case "click":
                    Click(argument);
                    break;
                case "found":
                    // TryNumbers has already printed the usage; returning true keeps the loop
                    // reading.
                    if (!TryNumbers(words, 3, out numbers))
                    {
                        return true;
                    }

                    Track(TrackableBehaviour.Status.TRACKED, new Vector3(numbers[0], numbers[1], numbers[2]));
                    break;
                case "lost":
                    // No position is passed, so a lost target keeps its last pose.
                    Track(TrackableBehaviour.Status.NOT_FOUND, null);
                    break;
                case "flick":
                    if (!TryNumbers(words, 5, out numbers))
                    {
                        return true;
                    }

                    // The frame count is truncated and kept at least 1: 2.7 gives 2, while 0 or a
                    // negative gives 1.
                    Flick(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]), Math.Max(1, (int)numbers[4]));
                    break;
                case "wait":
                    if (!TryNumbers(words, 1, out numbers))
                    {
                        return true;
                    }

                    // Seconds become frames rounded to the nearest: wait 0.01 gives
                    // Math.Round(0.6) = 1. wait 0 gives 0, which Frames still runs as one frame.
                    Frames((int)Math.Round(numbers[0] * FRAMES_PER_SECOND));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0] + ". " + HELP);
                    break;
            }

            return true;
        }

        #endregion

        #region Methods(Private)

        /// <summary>
        /// Steps the engine count times and at least once, so zero or negative counts still advance
        /// one frame.
        /// </summary>
        private static void Frames(int count)
        {
            for (var frame = 0; frame < Math.Max(1, count); frame++)
            {
                Engine.Step();
            }
        }

        /// <summary>
        /// Presses a button by name without a screen position. The current panel's own buttons are
        /// searched first, then the navigation's shared ones, and the handler is invoked directly
        /// before one frame runs.
        /// </summary>
        private static void Tap(string name)
        {
            var navigation = DirectorBase.Navigation;
            UIButton button;
            // A button that is found but not shown is refused like a missing one. When a name is
            // in both lists, the current panel's button wins because the second lookup is skipped.
            if ((!navigation.CurrentPanel.Button.TryGetValue(name, out button) && !navigation.Button.TryGetValue(name, out button)) || !button.IsShown)
            {
                Console.WriteLine("No visible button named " + name);
                return;
            }

            if (button.OnClick != null)
            {
                button.OnClick();
            }

            Frames(1);
        }

        private static void Click(string text)
        {
            // Takes the first drawn GUI button whose label equals the text exactly. The Value
            // check relies on FirstOrDefault giving a default entry with a null label when nothing
            // matches.
            var button = GUI.Buttons.FirstOrDefault(b => b.Value == text);
            if (button.Value == null)
            {
                Console.WriteLine("No on-screen button labelled " + text);
                return;
            }

            // Clicks the rectangle's centre: a button at x 100, y 40, 200 wide and 50 high is
            // clicked at (200, 65). The click is queued, then one frame is run.
            GUI.QueueClick(new Vector2(button.Key.x + button.Key.width / 2, button.Key.y + button.Key.height / 2));
            Frames(1);
        }

        private static void Track(TrackableBehaviour.Status status, Vector3? position)
        {
            var target = Target;
            // Only an enabled tracker is moved. A disabled target, as after
            // Director.DisableTargets, keeps its pose but still receives the status.
            if (position.HasValue && target.enabled)
            {
                target.transform.position = position.Value;
            }

            target.OnTrackerUpdate(status);
            Frames(1);
        }

        /// <summary>
        /// Feeds one stroke: TouchBegan, then after each of frames engine steps a move to the next
        /// evenly spaced point, then TouchEnded and a final frame. flick 0 0 100 0 2 moves to (50,
        /// 0) then (100, 0) and runs three frames in all.
        /// </summary>
        private static void Flick(Vector2 from, Vector2 to, int frames)
        {
            InputManager.TouchBegan(from);
            for (var frame = 1; frame <= frames; frame++)
            {
                Frames(1);
                InputManager.TouchMoved(new Vector2(from.x + (to.x - from.x) * frame / frames, from.y + (to.y - from.y) * frame / frames));
            }

            // The last move landed exactly on to, so the end point equals the last point.
            InputManager.TouchEnded(to);
            Frames(1);
        }

        /// <summary>
        /// Prints a snapshot of the panel, the shown buttons and texts, text meshes, drawn GUI
        /// items, playing loops, the active camera and the target. It runs no frame.
        /// </summary>
        private static void Show()
        {
            var navigation = DirectorBase.Navigation;
            var target = Target;
            Console.WriteLine("Panel: " + navigation.CurrentPanel.name);
            // Lists shown buttons of the current panel first, then the navigation's shared ones,
            // each as a name and quoted text.
            Console.WriteLine("Buttons: " + string.Join(", ", navigation.CurrentPanel.Button.Values.Concat(navigation.Button.Values).Where(b => b.IsShown).Select(b => b.name + " \"" + b.Text + "\"")));
            Console.WriteLine("Texts: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<UIText>().Where(t => t.IsShown && !string.IsNullOrEmpty(t.Text)).Select(t => t.name + " \"" + t.Text + "\"")));
            Console.WriteLine("Boards: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.name + " \"" + t.text + "\"")));
            Console.WriteLine("On screen: " + string.Join(", ", GUI.Drawn));
            Console.WriteLine("Loops: " + string.Join(", ", AudioManager.Loops));
            // Reports the main camera while it is enabled, otherwise the AR camera.
            var camera = Director.MainCamera.enabled ? Director.MainCamera : Director.ARCamera;
            Console.WriteLine("Camera: " + camera.name + " at " + camera.transform.position);
            Console.WriteLine("Target: " + target.CurrentStatus + (target.enabled ? string.Empty : " (tracker off)") + " at " + target.transform.position + ", stadium at " + Director.BaseObj.position);
        }

        /// <summary>
        /// Parses words 1 to count with the invariant culture, so 2.5 reads the same under any
        /// locale, and extra words are ignored. On the first missing or bad number it prints usage
        /// and returns false.
        /// </summary>
        private static bool TryNumbers(string[] words, int count, out float[] numbers)
        {
            numbers = new float[count];
            for (var index = 0; index < count; index++)
            {
                if (words.Length <= index + 1 || !float.TryParse(words[index + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[index]))
                {
                    Console.WriteLine("Usage: " + words[0] + " needs " + count + " numbers. " + HELP);
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
