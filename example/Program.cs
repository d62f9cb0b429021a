using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: dotnet run --project example -- IDENTIFIER [--data DIR] [--debug]
/// then one command a line on standard input (see Run).
/// </summary>
public static class Program
{
    const int FRAMES = 3;   // frames after each command
    static readonly Assembly game = typeof(UIManager).Assembly;

    public static int Main(string[] args)
    {
        if (args.Length == 0 || args[0].StartsWith("-"))
        {
            Console.Error.WriteLine("usage: Example IDENTIFIER [--data DIR] [--debug]");
            return 1;
        }
        int data = Array.IndexOf(args, "--data");
        Console.OutputEncoding = Encoding.UTF8;
        Scene.Build(args[0], data > 0 && data + 1 < args.Length ? args[data + 1] : null, args.Contains("--debug"));
        Frames();
        string line;
        while (!UnityHost.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
        Console.WriteLine(UnityHost.quitRequested ? "quit" : "end");
        return 0;
    }

    static void Frames()
    {
        for (int i = 0; i < FRAMES && !UnityHost.quitRequested; i++)
        {
            UnityHost.Frame();
        }
    }

    /// <summary>
    /// One command, then a few frames; returns what it prints.
    ///   click PATH METHOD [ARG]  press the object at PATH: its onClick calls the public METHOD of a
    ///                            component of PATH or of a parent; refused when PATH is hidden or
    ///                            its Button is not interactable
    ///   type PATH TEXT           set the InputField's text
    ///   wait SECONDS             run frames for that long
    ///   show                     each active panel with its texts, input fields, buttons, objects
    ///                            carrying a game component and bare objects
    ///   open PATH                activate an object
    ///   call TYPE METHOD [ARG..] call a public static method of the game, callbacks null
    ///   back                     press the device's back key for one frame
    /// A path part NAME#N is the N-th child of that name.
    /// </summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return "";
        }
        string output = "";
        try
        {
            switch (w[0])
            {
                case "click":
                    output = Click(Object(w[1]), w[2], w.Length > 3 ? w[3] : null);
                    break;
                case "type":
                    Object(w[1]).GetComponent<InputField>().text = line.Trim().Split(' ', 3)[2];
                    break;
                case "wait":
                    UnityHost.RunFor(float.Parse(w[1]));
                    break;
                case "show":
                    output = Show();
                    break;
                case "open":
                    Object(w[1]).SetActive(true);
                    break;
                case "call":
                    output = Call(w[1], w[2], line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(3).ToArray());
                    break;
                case "back":
                    UnityHost.keyDown = KeyCode.Escape;
                    break;
                default:
                    output = "unknown command: " + w[0] + "\n";
                    break;
            }
        }
        catch (Exception e)
        {
            e = (e as TargetInvocationException)?.InnerException ?? e;
            output = "error: " + line.Trim() + ": " + e + "\n";
        }
        Frames();
        return output;
    }

    static GameObject Object(string path)
    {
        GameObject go = Scene.Find(path);
        if (go == null)
        {
            throw new ArgumentException("no object " + path);
        }
        return go;
    }

    /// <summary>
    /// A press as Unity takes it: none on a hidden object or a Button that is not interactable;
    /// METHOD is looked up on the object's components, then on its parents' (as a button's
    /// onClick calls its panel).
    /// </summary>
    static string Click(GameObject go, string method, string arg)
    {
        Button button = go.GetComponent<Button>();
        if (!go.activeInHierarchy || button && !button.interactable)
        {
            return "refused: " + Scene.PathOf(go.transform) + (go.activeInHierarchy ? " is not interactable" : " is hidden") + "\n";
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            foreach (MonoBehaviour c in t.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m != null)
                {
                    m.Invoke(c, arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
                    return "";
                }
            }
        }
        throw new ArgumentException("no method " + method + " at " + Scene.PathOf(go.transform) + " or its parents");
    }

    /// <summary>
    /// A public static method of the game: the ARGs fill its parameters that are not callbacks,
    /// the callbacks are null. Returns the value it returns.
    /// </summary>
    static string Call(string type, string method, string[] args)
    {
        MethodInfo m = game.GetType(type)?.GetMethods(BindingFlags.Public | BindingFlags.Static)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !typeof(Delegate).IsAssignableFrom(p.ParameterType)) == args.Length);
        if (m == null)
        {
            throw new ArgumentException("no public static method " + type + "." + method + " of " + args.Length + " arguments");
        }
        int i = 0;
        object result = m.Invoke(null, m.GetParameters().Select(p => typeof(Delegate).IsAssignableFrom(p.ParameterType) ? null : Convert(args[i++], p.ParameterType)).ToArray());
        return m.ReturnType == typeof(void) ? "" : (result ?? "null") + "\n";
    }

    static object Convert(string arg, Type type)
    {
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Object(arg).GetComponent(type);
        }
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The public methods of the game's components that a button's onClick can call: void, with no
    /// argument or one bool, int, float, string or component.
    /// </summary>
    static string Methods(Transform t)
    {
        Type[] simple = { typeof(bool), typeof(int), typeof(float), typeof(string) };
        return string.Join(" ", t.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            .Where(m => m.DeclaringType.Assembly == game && m.ReturnType == typeof(void) && !m.IsSpecialName && m.GetParameters().Length < 2
                && m.GetParameters().All(p => simple.Contains(p.ParameterType) || typeof(Component).IsAssignableFrom(p.ParameterType)))
            .Select(m => m.Name).Distinct());
    }

    /// <summary>The game's components of an object, joined by '+'.</summary>
    static string Components(Transform t)
    {
        return string.Join("+", t.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly == game).Select(c => c.GetType().Name));
    }

    /// <summary>
    /// Active panels of Canvas and CanvasTop: their methods, then the visible texts, input fields,
    /// buttons, objects carrying a game component (with their methods) and bare objects inside.
    /// </summary>
    static string Show()
    {
        var sb = new StringBuilder();
        foreach (string root in new[] { "Canvas", "CanvasTop" })
        {
            Transform canvas = Scene.Find(root).transform;
            for (int i = 0; i < canvas.childCount; i++)
            {
                Transform panel = canvas.GetChild(i);
                if (!panel.gameObject.activeInHierarchy)
                {
                    continue;
                }
                var lines = new StringBuilder();
                foreach (Transform t in panel.GetComponentsInChildren<Transform>())
                {
                    string path = "  " + Scene.PathOf(t, panel) + " ";
                    Text text = t.GetComponent<Text>();
                    Image image = t.GetComponent<Image>();
                    InputField input = t.GetComponent<InputField>();
                    Button button = t.GetComponent<Button>();
                    if (text && !string.IsNullOrEmpty(text.text))
                    {
                        lines.AppendLine(path + "text: " + text.text.Replace("\n", "\\n"));
                    }
                    if (image && image.sprite)
                    {
                        lines.AppendLine(path + "image: " + image.sprite.name);
                    }
                    if (input)
                    {
                        lines.AppendLine(path + "input: " + input.text);
                    }
                    if (t != panel && t.childCount == 0 && t.GetComponents<Component>().Length == 1)
                    {
                        lines.AppendLine(path + "object");   // bare, such as a page or a mark
                    }
                    if (t != panel && (button || Components(t) != ""))
                    {
                        string methods = Methods(t);
                        lines.AppendLine(path + (button ? "button" + (button.interactable ? "" : " (not interactable)") : Components(t)) + (methods == "" ? "" : " [" + methods + "]"));
                    }
                }
                if (root == "Canvas" || lines.Length > 0)
                {
                    sb.AppendLine(Scene.PathOf(panel) + (Methods(panel) == "" ? "" : "  [" + Methods(panel) + "]"));
                    sb.Append(lines);
                }
            }
        }
        return sb.ToString();
    }
}
