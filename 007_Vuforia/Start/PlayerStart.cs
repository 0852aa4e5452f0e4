/*
 * Drives a run of the player from the command line. PlayerOptions turns option/value pairs into
 * the settings the Editor bridge reads. Boot resets the engine, prepares the data folder,
 * registers the builders and loads the start scene. Execute then runs one typed command at a time,
 * feeding simulated input or queries into the scene and advancing frames through Engine. Object
 * lookup walks only active objects, by name or path suffix, and command errors are written as
 * error lines so the loop goes on.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Vuforia;

namespace HRPlayer.Start
{
    // The Editor bridge's inspector fields, from the command line.
    public class PlayerOptions
    {
        public EditorConnect.EntranceType entrance = EditorConnect.EntranceType.Normal;
        public LoadMediaType load = LoadMediaType.Local;
        public string file = string.Empty;
        public string local = string.Empty;
        public ScreenMode screen = ScreenMode.Single;
        public bool ar;
        public bool peripheral;
        public bool net = true;
        public SystemLanguage language = SystemLanguage.English;
        /// <summary>
        /// Without --data, runs use an HRPlayer folder under the system temp path.
        /// </summary>
        public string data = Path.Combine(Path.GetTempPath(), "HRPlayer");

        public static PlayerOptions Parse(string[] args)
        {
            var options = new PlayerOptions();
            // Arguments come as option/value pairs, so i steps by two. A repeated option keeps its
            // last value, and an option with no value after it throws.
            for (int i = 0; i < args.Length; i += 2)
            {
                if (i + 1 >= args.Length)
                    throw new System.ArgumentException("missing value for " + args[i]);
                var value = args[i + 1];
                switch (args[i])
                {
                    case "--entrance": options.entrance = Enum<EditorConnect.EntranceType>(value); break;
                    case "--load": options.load = Enum<LoadMediaType>(value); break;
                    case "--file": options.file = value; break;
                    case "--local": options.local = value; break;
                    case "--screen": options.screen = Enum<ScreenMode>(value); break;
                    case "--ar": options.ar = OnOff(value); break;
                    case "--peripheral": options.peripheral = OnOff(value); break;
                    case "--net": options.net = OnOff(value); break;
                    case "--language": options.language = Enum<SystemLanguage>(value); break;
                    case "--data": options.data = value; break;
                    // Any unlisted option aborts parsing, so a misspelled flag is never silently
                    // ignored.
                    default: throw new System.ArgumentException("unknown option " + args[i]);
                }
            }
            return options;
        }

        internal static T Enum<T>(string value) where T : struct
        {
            T result;
            // TryParse ignores case and also accepts plain numbers, so IsDefined is needed to
            // refuse a number that matches no member of T.
            if (!System.Enum.TryParse(value, true, out result) || !System.Enum.IsDefined(typeof(T), result))
            {
                var names = System.Enum.GetNames(typeof(T));
                // Enums with at most 12 names list them all in the message; larger ones such as
                // KeyCode or SystemLanguage show only the type name.
                throw new System.ArgumentException(value + " is not " + (names.Length > 12 ? "a " + typeof(T).Name : "one of " + string.Join("|", names)));
            }
            return result;
        }

        static bool OnOff(string value)
        {
            // Only the exact lower-case words pass: "On", "true" or "1" throw.
            if (value != "on" && value != "off")
                throw new System.ArgumentException(value + " is not on|off");
            return value == "on";
        }
    }

    // Boots the player as Unity would (the first scene holds the player) and runs typed commands.
    public static class PlayerStart
    {
        public static void Boot(string[] args)
        {
            // Options are parsed before anything is reset, so a bad argument throws without
            // touching engine state.
            var options = PlayerOptions.Parse(args);
            // The content server is on this machine: no run calls the fixed addresses that WebUtils names.
            if (System.Environment.GetEnvironmentVariable("HRPLAYER_SERVER") == null)
                System.Environment.SetEnvironmentVariable("HRPLAYER_SERVER", "http://127.0.0.1:8080");
            Engine.Reset();
            // The data root is set before the copy below, which writes into
            // Application.streamingAssetsPath. Only top-level files are copied, overwriting those
            // left by an earlier run.
            Application.SetDataRoot(options.data);
            // The build's StreamingAssets (shipped beside the player) go into the data folder, as an installed build holds them.
            foreach (var file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets")))
                File.Copy(file, Path.Combine(Application.streamingAssetsPath, Path.GetFileName(file)), true);
            // Scene and prefab builders are registered before the start scene loads. Its builder
            // captures options, so PlayerTree.Build sees the parsed settings.
            Scenes.Register();
            Prefabs.Register();
            SceneManager.RegisterSceneBuilder(PlayerManager.START_SCENE, () => PlayerTree.Build(options));
            SceneManager.LoadScene(PlayerManager.START_SCENE);
            // Boot ends by running one frame of the freshly loaded start scene.
            Engine.Frame();
        }

        // Runs one typed command; false once the command is quit.
        public static bool Execute(string line, TextWriter output)
        {
            // A null separator splits on any whitespace. rest keeps everything after the command
            // word, spaces included, so "click Escape Button" hands "Escape Button" to Find whole.
            var words = line.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
            // A blank line is skipped and keeps the loop going.
            if (words.Length == 0)
                return true;
            var rest = line.Trim().Substring(words[0].Length).Trim();
            // Any exception from a command, argument errors included, becomes one "error:" line
            // and the loop continues.
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "wait":
                        Engine.Run(Number(rest));
                        break;
                    case "until":
                        Until(rest);
                        break;
                    case "click":
                        Click(Find(rest));
                        Engine.Frame();
                        break;
                    case "hover":
                        ExecuteEvents.ExecuteHierarchy(Find(rest), new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
                        Engine.Frame();
                        break;
                    case "key":
                        // The key name is the second word, so "key Escape" works, while a bare
                        // "key" parses the empty rest and throws.
                        var key = PlayerOptions.Enum<KeyCode>(words.Length > 1 ? words[1] : rest);
                        // "key K" presses and releases over two frames. "key K down" or "key K up"
                        // sets just that state for one frame, leaving a held key held.
                        if (words.Length > 3 || (words.Length == 3 && words[2] != "down" && words[2] != "up"))
                            throw new System.ArgumentException("key <KeyCode> [down|up]");
                        Input.SetKey(key, words.Length < 3 || words[2] == "down");
                        Engine.Frame();
                        if (words.Length < 3)
                        {
                            Input.SetKey(key, false);
                            Engine.Frame();
                        }
                        break;
                    case "device":
                        // The raw rest of the line goes to the peripheral manager unchanged, and
                        // no frame is run.
                        PlayerManager.Instance.peripheralManager.UpdateCommand(rest);
                        break;
                    case "peripheral":
                        Object.FindObjectOfType<EditorConnect>().peripheralState = PlayerOptions.Enum<Peripheral.PeripheralState>(rest);
                        Engine.Frame();
                        break;
                    case "pad":
                        // pad takes exactly two numbers, truncated to int, so "pad 2.9 -1.9" sets
                        // x 2 and y -1. No frame runs until a later command.
                        Expect(words, 3);
                        var bridge = Object.FindObjectOfType<EditorConnect>();
                        bridge.x = (int)Number(words[1]);
                        bridge.y = (int)Number(words[2]);
                        break;
                    case "gyro":
                        Expect(words, 4);
                        // The three numbers are Euler angles in degrees about x, y and z, and the
                        // rotation rate is set to zero.
                        Input.SetGyro(Quaternion.Euler(Number(words[1]), Number(words[2]), Number(words[3])), Vector3.zero);
                        break;
                    case "touch":
                        Expect(words, 3);
                        Touch(new Vector2(Number(words[1]), Number(words[2])));
                        break;
                    case "drag":
                        Drag(words);
                        break;
                    case "scroll":
                        // The last word is the value and the words between form the name: "scroll
                        // Device List 0.5" sets the Scrollbar on "Device List" to 0.5.
                        Find(string.Join(" ", words, 1, words.Length - 2)).GetComponent<UnityEngine.UI.Scrollbar>().value = Number(words[words.Length - 1]);
                        Engine.Frame();
                        break;
                    case "track":
                        Track(words);
                        break;
                    case "where":
                        var t = Find(rest).transform;
                        // Uses the vectors' default formatting, unlike "local", which prints three
                        // decimals in invariant culture.
                        output.WriteLine("{0} position {1} rotation {2} scale {3}", t.name, t.position, t.eulerAngles, t.localScale);
                        break;
                    case "local":
                        var local = Find(rest).transform.localPosition;
                        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} local position ({1:F3}, {2:F3}, {3:F3})", rest, local.x, local.y, local.z));
                        break;
                    case "show":
                        if (rest.Length == 0)
                        {
                            // With no name, every active root is printed, then each recorded OnGUI
                            // draw with its texture name, or "null".
                            Roots().ForEach(root => Show(root, output));
                            GUI.drawn.ForEach(d => output.WriteLine("OnGUI " + (d.image == null ? "null" : d.image.name) + " " + d.position));
                        }
                        else
                            Show(Find(rest).transform, output);
                        break;
                    default:
                        throw new System.ArgumentException("unknown command " + words[0]);
                }
            }
            catch (System.Exception e)
            {
                output.WriteLine("error: " + e.Message);
            }
            return true;
        }

        static void Expect(string[] words, int count)
        {
            // count includes the command word, so gyro needs 4 words for its 3 numbers.
            if (words.Length != count)
                throw new System.ArgumentException(string.Format("{0} takes {1} numbers", words[0], count - 1));
        }

        static float Number(string text)
        {
            float value;
            // Invariant culture means "0.5" and "1e-3" parse but "0,5" fails.
            if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                throw new System.ArgumentException("not a number: " + text);
            return value;
        }

        // The active objects of every loaded scene (the player's among them), roots in creation order.
        static IEnumerable<Transform> Active(Transform t)
        {
            // The start object is yielded even when inactive. Below it, an inactive child and its
            // whole subtree are skipped, and order is depth-first with each parent before its
            // children.
            yield return t;
            foreach (Transform child in t)
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (var d in Active(child))
                        yield return d;
                }
            }
        }

        static List<Transform> Roots()
        {
            // Keeps only roots whose own active flag is set, in the order Engine.RootObjects
            // returns them.
            return Engine.RootObjects().Where(g => g.activeSelf).Select(g => g.transform).ToList();
        }

        static string PathOf(Transform t)
        {
            // Walks parents up to the root to build "Root/Child/Leaf".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        // An active object by name or by path (from its root, or the path's end).
        public static GameObject Find(string nameOrPath)
        {
            if (nameOrPath.Length == 0)
                throw new System.ArgumentException("no object named");
            // Prefixing "/" on both sides matches whole path segments. "Managers" and "HR
            // Player/Managers" both find HR Player/Managers, but "agers" does not. The first match
            // in root order, depth-first, wins when a name repeats.
            var found = Roots().SelectMany(Active).FirstOrDefault(t => ("/" + PathOf(t)).EndsWith("/" + nameOrPath));
            if (found == null)
                throw new System.ArgumentException("no active object " + nameOrPath);
            return found.gameObject;
        }

        // A pointer press as the input module sends it: down, up, then click on the press handler.
        public static void Click(GameObject target)
        {
            // Fills in the fields an input module would set for a left click on target, with the
            // raycast hit at the target's position.
            var data = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                eligibleForClick = true,
                clickCount = 1,
                clickTime = Time.unscaledTime,
                pointerEnter = target,
                rawPointerPress = target,
                pointerCurrentRaycast = new RaycastResult { gameObject = target, worldPosition = target.transform.position },
            };
            // Pointer-down goes to the nearest handler in the hierarchy. If none exists, the click
            // handler becomes the pressed object, so click-only targets still receive the click.
            var press = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = press;
            ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
            // The click fires only when the pressed object is also the target's click handler,
            // matching press and release on the same handler.
            if (press != null && press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target))
                ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler);
        }

        static void Touch(Vector2 position)
        {
            // A tap is Began on one frame and Ended on the next. The touch list is then cleared
            // without running another frame.
            Input.SetTouches(new Touch { fingerId = 0, position = position, tapCount = 1, phase = TouchPhase.Began });
            Engine.Frame();
            Input.SetTouches(new Touch { fingerId = 0, position = position, tapCount = 1, phase = TouchPhase.Ended });
            Engine.Frame();
            Input.SetTouches();
        }

        // Fingers pressed at their points, moved by their deltas on the next frame, lifted on the one after.
        static void Drag(string[] words)
        {
            // The words after "drag" must come in groups of four, one group per finger. "drag 100
            // 200 50 0" presses at (100, 200), moves to (150, 200) with delta (50, 0), and lifts
            // there.
            if (words.Length < 5 || (words.Length - 1) % 4 != 0)
                throw new System.ArgumentException("drag takes <x> <y> <dx> <dy> for each finger");
            var frames = new Touch[3][];
            for (int f = 0; f < 3; f++)
                frames[f] = new Touch[(words.Length - 1) / 4];
            for (int i = 0; i < frames[0].Length; i++)
            {
                var from = new Vector2(Number(words[4 * i + 1]), Number(words[4 * i + 2]));
                var delta = new Vector2(Number(words[4 * i + 3]), Number(words[4 * i + 4]));
                frames[0][i] = new Touch { fingerId = i, position = from, phase = TouchPhase.Began };
                frames[1][i] = new Touch { fingerId = i, position = from + delta, deltaPosition = delta, phase = TouchPhase.Moved };
                frames[2][i] = new Touch { fingerId = i, position = from + delta, phase = TouchPhase.Ended };
            }
            foreach (var touches in frames)
            {
                Input.SetTouches(touches);
                Engine.Frame();
            }
            // Cleared after the Ended frame, so no finger remains down.
            Input.SetTouches();
        }

        // Frames until the player logs a line holding the text: a worker thread (a package's unzip) ends in real time,
        // so each frame also lets 1 ms pass; at most 10 simulated minutes.
        static void Until(string text)
        {
            if (text.Length == 0)
                throw new System.ArgumentException("until takes a text");
            bool seen = false;
            // The |= keeps seen true once any log message contains the text, whatever is logged
            // after it.
            Application.LogCallback log = (message, stack, type) => seen |= message.Contains(text);
            Application.logMessageReceived += log;
            try
            {
                for (int frames = 0; !seen; frames++)
                {
                    // Reaching 36000 frames throws, and Execute reports that as an error line.
                    if (frames == 36000)
                        throw new System.ArgumentException("not logged: " + text);
                    System.Threading.Thread.Sleep(1);
                    Engine.Frame();
                }
            }
            finally
            {
                // Unsubscribed even when the cap throws, so a finished "until" leaves no handler
                // behind.
                Application.logMessageReceived -= log;
            }
        }

        // The image targets' tracker report; found at <x> <y> <z> also puts them at that world position, as the tracker does from the camera image.
        static void Track(string[] words)
        {
            var state = words.Length > 1 ? words[1] : string.Empty;
            // With two words the state must be found or lost; any other count must be exactly
            // "found x y z". So "track lost 1 2 3" and a bare "track" are refused.
            if (words.Length == 2 ? state != "found" && state != "lost" : state != "found" || words.Length != 5)
                throw new System.ArgumentException("track found [<x> <y> <z>]|lost");
            // Null when no coordinates are given, so the targets stay where they are.
            var position = words.Length == 5 ? new Vector3(Number(words[2]), Number(words[3]), Number(words[4])) : (Vector3?)null;
            var targets = Object.FindObjectsOfType<TrackableBehaviour>();
            if (targets.Length == 0)
                throw new System.ArgumentException("no image target");
            // Every image target gets the same position and status, and the position is set before
            // the status changes.
            foreach (var target in targets)
            {
                if (position.HasValue)
                    target.transform.position = position.Value;
                target.SetStatus(state == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
            }
        }

        // One active object a line, indented by depth, with its components, texts, sprites and playing sounds.
        static void Show(Transform top, TextWriter output)
        {
            foreach (var t in Active(top))
            {
                int depth = 0;
                // Depth counts the steps from t up to top, so top itself sits at 0 with no indent.
                for (var p = t; p != top; p = p.parent)
                    depth++;
                var parts = new List<string> { new string(' ', depth * 2) + t.name };
                // Transform is left out, and RectTransform with it since it derives from
                // Transform.
                var types = t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name).ToList();
                if (types.Count > 0)
                    parts.Add("[" + string.Join(", ", types) + "]");
                var text = t.GetComponent<UnityEngine.UI.Text>();
                if (text != null)
                    parts.Add("\"" + text.text + "\"");
                var mesh = t.GetComponent<TextMesh>();
                if (mesh != null)
                    parts.Add("\"" + mesh.text + "\"");
                var image = t.GetComponent<UnityEngine.UI.Image>();
                if (image != null && image.sprite != null)
                    parts.Add("<" + (image.sprite.texture != null ? image.sprite.texture.name : image.sprite.name) + ">");
                var audio = t.GetComponent<AudioSource>();
                if (audio != null && audio.isPlaying)
                    parts.Add("(playing)");
                output.WriteLine(string.Join(" ", parts));
            }
        }
    }
}
