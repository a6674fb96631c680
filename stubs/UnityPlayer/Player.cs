// The host's part (not Unity API): puts the Bootstrapper in the first scene and plays the game on the Unity
// stand-in, its scenes and prefabs furnished by the scene stand-in (Scenes), reading one command a line: wait S,
// click NAME, type NAME TEXT, press NAME, release NAME, drag NAME DX DY (also a touch over the next frames),
// screen, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class Player
    {
        private static readonly Queue<Touch> Touches = new Queue<Touch>();

        public static int Main()
        {
            var dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
            if (string.IsNullOrEmpty(dataPath))
            {
                dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "BattleRoyaleShooter");
            }

            Start(dataPath);
            string line;
            while ((line = Console.In.ReadLine()) != null && Execute(line))
            {
            }

            UnityHost.Quit();
            return 0;
        }

        /// <summary>A fresh world whose first scene holds the Bootstrapper.</summary>
        public static void Start(string dataPath)
        {
            UnityHost.Reset(dataPath);
            UnityHost.PlaceholderMade = Scenes.Furnish;
            Touches.Clear();
            new GameObject(nameof(Bootstrapper)).AddComponent<Bootstrapper>();
        }

        /// <summary>Runs one command; false on quit.</summary>
        public static bool Execute(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return true;
            }

            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (parts[0])
                {
                    case "wait":
                        Wait(float.Parse(parts[1], CultureInfo.InvariantCulture));
                        break;
                    case "click":
                        Click(parts[1]);
                        break;
                    case "type":
                        Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
                        break;
                    case "press":
                        Send<IPointerDownHandler>(parts[1], h => h.OnPointerDown(new PointerEventData()));
                        break;
                    case "release":
                        Send<IPointerUpHandler>(parts[1], h => h.OnPointerUp(new PointerEventData()));
                        break;
                    case "drag":
                        var delta = parts[2].Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                        Drag(parts[1], new Vector2(delta[0], delta[1]));
                        break;
                    case "screen":
                        Console.WriteLine(Screen());
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine("unknown command: " + parts[0]);
                        break;
                }
            }
            catch (Exception e) when (!(e is FormatException || e is IndexOutOfRangeException))
            {
                UnityHost.Report(e);
            }

            return true;
        }

        /// <summary>Runs frames for S seconds; a drag's touch goes on in the first of them, a phase a frame.</summary>
        private static void Wait(float seconds)
        {
            for (; Touches.Count > 0 && seconds > 1e-4f; seconds -= Time.deltaTime)
            {
                Input.touches = new[] { Touches.Dequeue() };
                UnityHost.Frame();
                Input.touches = new Touch[0];
            }

            if (seconds > 1e-4f)
            {
                UnityHost.Run(seconds);
            }
        }

        public static void Click(string name)
        {
            var button = Active<Button>(name).FirstOrDefault(b => b.IsInteractable());
            if (button == null)
            {
                Console.WriteLine("no active, interactable button: " + name);
                return;
            }

            var data = new PointerEventData();
            Send<IPointerDownHandler>(button.gameObject, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(button.gameObject, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(button.gameObject, h => h.OnPointerClick(data));
        }

        public static void Type(string name, string text)
        {
            var field = Active<InputField>(name).FirstOrDefault();
            if (field == null)
            {
                Console.WriteLine("no active input field: " + name);
                return;
            }

            field.text = text;
            field.DeactivateInputField();
        }

        public static void Drag(string name, Vector2 delta)
        {
            var target = Active<Component>(name).Select(c => c.gameObject).FirstOrDefault();
            if (target == null)
            {
                Console.WriteLine("no active object: " + name);
                return;
            }

            Send<IBeginDragHandler>(target, h => h.OnBeginDrag(new PointerEventData()));
            Send<IDragHandler>(target, h => h.OnDrag(new PointerEventData { delta = delta, position = delta }));
            Send<IEndDragHandler>(target, h => h.OnEndDrag(new PointerEventData()));

            // The same drag as a touch on the screen: it begins on the object and moves by the delta.
            Vector2 start = target.transform.position;
            Touches.Enqueue(new Touch { phase = TouchPhase.Began, position = start, tapCount = 1 });
            Touches.Enqueue(new Touch { phase = TouchPhase.Moved, position = start + delta, tapCount = 1 });
            Touches.Enqueue(new Touch { phase = TouchPhase.Ended, position = start + delta, tapCount = 1 });
        }

        /// <summary>Every active object that shows something, with its path, its text and whether it is interactable.</summary>
        public static string Screen()
        {
            var lines = new List<string>();
            foreach (var component in Active<Component>(string.Empty))
            {
                var path = PathOf(component.transform);
                switch (component)
                {
                    case Text text:
                        lines.Add($"[Text] {path}: \"{text.text}\"");
                        break;
                    case Button button:
                        lines.Add($"[Button] {path}{(button.IsInteractable() ? string.Empty : " (not interactable)")}");
                        break;
                    case InputField field:
                        lines.Add($"[InputField] {path}: \"{field.text}\"{(field.IsInteractable() ? string.Empty : " (not interactable)")}{(field.isFocused ? " (focused)" : string.Empty)}");
                        break;
                    case Slider slider:
                        lines.Add($"[Slider] {path}: {slider.value.ToString(CultureInfo.InvariantCulture)}");
                        break;
                    case Image image:
                        lines.Add($"[Image] {path}");
                        break;
                }
            }

            return string.Join(Environment.NewLine, lines);
        }

        private static void Send<T>(string name, Action<T> action)
        {
            var target = Active<Component>(name).Select(c => c.gameObject).FirstOrDefault(go => go.GetComponents<T>().Length > 0);
            if (target == null)
            {
                Console.WriteLine($"no active object with a {typeof(T).Name}: {name}");
                return;
            }

            Send(target, action);
        }

        private static void Send<T>(GameObject target, Action<T> action)
        {
            foreach (var handler in target.GetComponents<T>())
            {
                action(handler);
            }
        }

        private static IEnumerable<T> Active<T>(string name) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>()
                              .Where(c => !(c is Behaviour b) || b.isActiveAndEnabled)
                              .Where(c => name.Length == 0 || PathOf(c.transform) == name || PathOf(c.transform).EndsWith("/" + name.TrimStart('/')));
        }

        private static string PathOf(Transform transform) => transform.parent == null ? "/" + transform.name : PathOf(transform.parent) + "/" + transform.name;
    }
}
