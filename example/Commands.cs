// The engine's part: the player's clicks, sliders, drags and the passing of time, read as typed
// commands. A path is object names joined by "/": the first is found anywhere in the scene, each
// further one is a child by name, or by number for the n-th child.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    public const string Help = "call <path>.<method> [args] | click <path> | set <path> <value> | drag <path> <dx> | wait <seconds> | show <path>";

    /// <summary>
    /// Runs one command line. A mistake in the command is printed; an exception from a script is
    /// printed and counted by the player loop.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        try
        {
            Execute(words[0], words.Length > 1 ? words[1] : null, words.Skip(2).ToArray());
        }
        catch (ArgumentException e)
        {
            Console.WriteLine("? " + e.Message);
        }
    }

    static void Execute(string command, string target, string[] args)
    {
        switch (command)
        {
            case "call":
                int dot = target.LastIndexOf('.');
                Call(Find(target.Substring(0, dot)), target.Substring(dot + 1), args);
                break;
            case "click":
                Button button = Find(target).GetComponent<Button>() ?? throw new ArgumentException("no button: " + target);
                if (!button.isActiveAndEnabled || !button.interactable)
                {
                    Console.WriteLine("the button is not available: " + target);
                    return;
                }
                PlayerLoop.Send(button.onClick.Invoke);
                break;
            case "set":
                GameObject bar = Find(target);
                float value = float.Parse(args[0], CultureInfo.InvariantCulture);
                if (bar.GetComponent<Slider>() is Slider slider)
                {
                    slider.value = value;
                }
                else
                {
                    (bar.GetComponent<Scrollbar>() ?? throw new ArgumentException("no slider: " + target)).value = value;
                }
                break;
            case "drag":
                GameObject dragged = Find(target);
                var data = new PointerEventData { delta = new Vector2(float.Parse(args[0], CultureInfo.InvariantCulture), 0) };
                PlayerLoop.Send(() =>
                {
                    Array.ForEach(dragged.GetComponents<IBeginDragHandler>(), h => h.OnBeginDrag(data));
                    Array.ForEach(dragged.GetComponents<IDragHandler>(), h => h.OnDrag(data));
                });
                break;
            case "wait":
                PlayerLoop.Run(double.Parse(target, CultureInfo.InvariantCulture));
                break;
            case "show":
                GameObject shown = Find(target);
                if (!shown.activeInHierarchy)
                {
                    Console.WriteLine(target + " is hidden");
                }
                foreach (Text text in shown.GetComponentsInChildren<Text>().Where(t => t.enabled))
                {
                    Console.WriteLine(text.name + ": " + text.text.Replace("\r\n", " ").Replace("\n", " "));
                }
                break;
            default:
                throw new ArgumentException(Help);
        }
    }

    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject go = PlayerLoop.Objects.FirstOrDefault(o => o.name == names[0]);
        foreach (string name in names.Skip(1))
        {
            Transform child = go == null ? null
                : int.TryParse(name, out int n) ? (n < go.transform.childCount ? go.transform.GetChild(n) : null)
                : go.transform.Find(name);
            go = child?.gameObject;
        }
        return go ?? throw new ArgumentException("no object: " + path);
    }

    /// <summary>
    /// Calls the method, public or not, on a component of the object or on the object itself. Each
    /// argument becomes the parameter's type; @path passes that object's component of that type.
    /// </summary>
    static void Call(GameObject go, string name, string[] args)
    {
        foreach (object target in go.GetComponents<Component>().Cast<object>().Append(go))
        {
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                PlayerLoop.Send(() => method.Invoke(target, values));
                return;
            }
        }
        throw new ArgumentException("no method " + name + " with " + args.Length + " arguments on " + go.name);
    }

    static object Convert(string arg, Type type)
    {
        if (arg.StartsWith("@"))
        {
            GameObject go = Find(arg.Substring(1));
            return type == typeof(GameObject) ? go
                : go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType) ?? throw new ArgumentException("no " + type.Name + " on " + arg);
        }
        return type == typeof(string) ? arg : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}
