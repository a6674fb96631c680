// The host's part (not Unity API): puts the Bootstrapper in the first scene and plays the game on the Unity
// stand-in, its scenes and prefabs furnished by the scene stand-in (Scenes), reading one command a line: wait S,
// click NAME [N], type NAME TEXT, press NAME [N], release NAME [N], drag NAME DX DY [N] (also a touch over the next
// frames), screen, quit. N picks the N-th object of that name that screen lists; a pointer reaches no object under a
// CanvasGroup that blocks no raycasts, and screen leaves out what is under one with alpha 0, as on a device.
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
                        Click(parts[1], Index(parts, 2));
                        break;
                    case "type":
                        Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
                        break;
                    case "press":
                        Send<IPointerDownHandler>(parts[1], Index(parts, 2), h => h.OnPointerDown(new PointerEventData()), Unreachable);
                        break;
                    case "release":
                        Send<IPointerUpHandler>(parts[1], Index(parts, 2), h => h.OnPointerUp(new PointerEventData()), c => null);
                        break;
                    case "drag":
                        var delta = parts[2].Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                        Drag(parts[1], new Vector2(delta[0], delta[1]), delta.Length > 2 ? (int) delta[2] : 0);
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

        public static void Click(string name, int index = 0)
        {
            var button = Target<Button>(name, index, "button", Refusal);
            if (button == null)
            {
                return;
            }

            var data = new PointerEventData();
            Send<IPointerDownHandler>(button.gameObject, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(button.gameObject, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(button.gameObject, h => h.OnPointerClick(data));
        }

        public static void Type(string name, string text)
        {
            var field = Target<InputField>(name, 0, "input field", Refusal);
            if (field == null)
            {
                return;
            }

            field.text = text;
            field.DeactivateInputField();
        }

        public static void Drag(string name, Vector2 delta, int index = 0)
        {
            var target = Target<Transform>(name, index, "object", Unreachable)?.gameObject;
            if (target == null)
            {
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
            foreach (var component in Active<Component>(string.Empty).Where(Shows))
            {
                var path = PathOf(component.transform);
                switch (component)
                {
                    case Text text:
                        lines.Add($"[Text] {path}: \"{text.text}\"");
                        break;
                    case Button button:
                        lines.Add($"[Button] {path}{Marks(button)}");
                        break;
                    case InputField field:
                        lines.Add($"[InputField] {path}: \"{field.text}\"{Marks(field)}{(field.isFocused ? " (focused)" : string.Empty)}");
                        break;
                    case Slider slider:
                        lines.Add($"[Slider] {path}: {slider.value.ToString(CultureInfo.InvariantCulture)}{Marks(slider)}");
                        break;
                    case Image image:
                        lines.Add($"[Image] {path}");
                        break;
                }
            }

            return string.Join(Environment.NewLine, lines);
        }

        private static void Send<T>(string name, int index, Action<T> action, Func<Transform, string> refusal)
        {
            var target = Target<Transform>(name, index, "object with a " + typeof(T).Name, refusal, t => t.GetComponents<T>().Length > 0);
            if (target != null)
            {
                Send(target.gameObject, action);
            }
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

        /// <summary>The active object whose path ends with the name that a pointer can press: the index-th of them that screen lists
        /// (from 1), else the first that can be pressed; null, with a line that says why, when it can't be pressed.</summary>
        private static T Target<T>(string name, int index, string kind, Func<T, string> refusal, Func<T, bool> fits = null) where T : Component
        {
            var found = Active<T>(name).Where(c => fits == null || fits(c)).ToList();
            if (index > 0)
            {
                found = found.Where(Shows).Skip(index - 1).Take(1).ToList();
            }

            var target = found.FirstOrDefault(c => refusal(c) == null);
            if (target == null)
            {
                Console.WriteLine(found.Count == 0 ? $"no active {kind}: {name}{(index > 0 ? " " + index : string.Empty)}" : refusal(found[0]));
            }

            return target;
        }

        /// <summary>Why a pointer can't press the Selectable, or null: no pointer reaches it, or it is not interactable.</summary>
        private static string Refusal(Selectable selectable)
        {
            var group = UnityHost.CanvasGroups(selectable.transform).FirstOrDefault(g => !g.interactable);
            return Unreachable(selectable)
                   ?? (group != null ? $"refused, {PathOf(selectable.transform)}: not interactable under the CanvasGroup of {PathOf(group.transform)}"
                       : selectable.interactable ? null : $"refused, {PathOf(selectable.transform)}: not interactable");
        }

        /// <summary>Why no pointer reaches the object, or null: a CanvasGroup above it blocks no raycasts.</summary>
        private static string Unreachable(Component component)
        {
            var group = UnityHost.CanvasGroups(component.transform).FirstOrDefault(g => !g.blocksRaycasts);
            return group == null ? null : $"refused, {PathOf(component.transform)}: no pointer reaches it, the CanvasGroup of {PathOf(group.transform)} blocks no raycasts";
        }

        private static bool Shows(Component component) => UnityHost.CanvasGroups(component.transform).All(g => g.alpha > 0f);

        private static string Marks(Selectable selectable)
        {
            return (selectable.IsInteractable() ? string.Empty : " (not interactable)") + (Unreachable(selectable) == null ? string.Empty : " (not reachable)");
        }

        private static int Index(string[] parts, int at) => parts.Length > at ? int.Parse(parts[at], CultureInfo.InvariantCulture) : 0;

        private static string PathOf(Transform transform) => transform.parent == null ? "/" + transform.name : PathOf(transform.parent) + "/" + transform.name;
    }
}
