// The example host: does the Unity engine's part for the scripts here. It loads the scenes built in
// Scenes.cs, runs frames and turns typed commands into clicks, keys, drags and text, printing what the
// screen would show. A stand-in for the Unity editor and player, not part of the game.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    private const float DefaultDeltaTime = 0.02f;

    public static void Main(string[] args)
    {
        Run(args.Length > 0 ? args[0] : "Login", Console.In);
    }

    public static void Run(string sceneName, TextReader input)
    {
        Start(sceneName);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidCastException)
            {
                Console.WriteLine("Bad command: " + e.Message);
            }
        }
    }

    public static void Start(string sceneName)
    {
        Scenes.Register();
        SceneManager.LoadScene(sceneName);
        Engine.Step(DefaultDeltaTime);
    }

    public static void Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words[0];
        string name = words.Length > 1 ? words[1] : "";
        GameObject target = Engine.SceneObjects.FirstOrDefault(go => go.name == name);
        bool needsTarget = command == "click" || command == "enter" || command == "exit" || command == "drag" || command == "type" || command == "show" || command == "set";
        if (needsTarget && target == null)
        {
            Console.WriteLine($"No object named '{name}' in scene {Engine.SceneName}");
            return;
        }
        if (needsTarget && command != "show" && command != "type" && command != "set" && !target.activeInHierarchy)
        {
            Console.WriteLine($"{name} is not active");
            return;
        }
        switch (command)
        {
            case "frames":
                float dt = words.Length > 2 ? Number(words[2]) : DefaultDeltaTime;
                for (int i = int.Parse(words[1]); i > 0; i--) Engine.Step(dt);
                break;
            case "click":
                var clickHandlers = target.GetComponents<IPointerClickHandler>();
                foreach (var handler in clickHandlers) handler.OnPointerClick(Pointer(target));
                if (clickHandlers.Length == 0) target.SendMessage("OnMouseDown");
                Engine.Step(DefaultDeltaTime);
                break;
            case "clickat":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                Input.PressMouseButton(0);
                Engine.Step(DefaultDeltaTime);
                break;
            case "enter":
                foreach (var handler in target.GetComponents<IPointerEnterHandler>()) handler.OnPointerEnter(Pointer(target));
                target.SendMessage("OnMouseEnter");
                break;
            case "exit":
                foreach (var handler in target.GetComponents<IPointerExitHandler>()) handler.OnPointerExit(Pointer(target));
                target.SendMessage("OnMouseExit");
                break;
            case "drag":
                PointerEventData pointer = Pointer(target);
                foreach (var handler in target.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(pointer);
                pointer.position = new Vector2(Number(words[2]), Number(words[3]));
                foreach (var handler in target.GetComponents<IDragHandler>()) handler.OnDrag(pointer);
                foreach (var handler in target.GetComponents<IEndDragHandler>()) handler.OnEndDrag(pointer);
                Engine.Step(DefaultDeltaTime);
                break;
            case "type":
                string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                target.GetComponent<TMP_InputField>().text = parts.Length > 2 ? parts[2] : "";
                break;
            case "key":
                string path = "<Keyboard>/" + char.ToLowerInvariant(name[0]) + name.Substring(1);
                Input.PressKey(Enum.Parse<KeyCode>(name));
                InputSystem.SetControl(path, new Vector2(1, 0));
                Engine.Step(DefaultDeltaTime);
                InputSystem.SetControl(path, Vector2.zero);
                break;
            case "input":
                InputSystem.SetControl(name, new Vector2(Number(words[2]), words.Length > 3 ? Number(words[3]) : 0));
                break;
            case "scene":
                SceneManager.LoadScene(name);
                Engine.Step(DefaultDeltaTime);
                break;
            case "show":
                Console.WriteLine(Describe(target));
                break;
            case "set":
                // The Inspector's part: a serialized field takes the value, then the object hears OnValidate.
                string text = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries)[3];
                Component component = target.GetComponents<Component>().FirstOrDefault(c => Scenes.FindField(c.GetType(), words[2]) != null)
                    ?? throw new ArgumentException($"{name} has no field {words[2]}");
                FieldInfo field = Scenes.FindField(component.GetType(), words[2]);
                field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, text)
                    : Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture));
                target.SendMessage("OnValidate");
                break;
            default:
                Console.WriteLine($"Unknown command '{command}'");
                break;
        }
    }

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    private static PointerEventData Pointer(GameObject target) => new PointerEventData { position = target.transform.position };

    private static string Describe(GameObject go)
    {
        var s = new StringBuilder($"{go.name}: {(go.activeInHierarchy ? "active" : "inactive")}");
        s.Append($" pos {go.transform.position} rot {go.transform.eulerAngles} local {go.transform.localEulerAngles}");
        if (go.transform is RectTransform rect) s.Append($" rect {rect.anchoredPosition} size {rect.sizeDelta}");
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case TMP_Text tmp: s.Append($" text \"{tmp.text}\""); break;
                case Text text: s.Append($" text \"{text.text}\""); break;
                case Image image: s.Append($" sprite {image.sprite?.name ?? "none"} fill {image.fillAmount:F2} color {image.color}"); break;
                case Toggle toggle: s.Append($" isOn {toggle.isOn} interactable {toggle.interactable}"); break;
                case CanvasGroup group: s.Append($" alpha {group.alpha:F2}"); break;
                case Animator animator:
                    s.Append(" animator " + string.Join(",", animator.parameters.Select(p => $"{p.Key}={p.Value}")));
                    if (!string.IsNullOrEmpty(animator.playedState)) s.Append($" state {animator.playedState} layer {animator.playedLayer}");
                    break;
                case LineRenderer line:
                    s.Append($" line {(line.enabled ? "on" : "off")}");
                    for (int i = 0; i < line.positionCount; i++) s.Append(" " + line.GetPosition(i));
                    break;
            }
        }
        return s.ToString();
    }
}
