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
    ///   click PATH METHOD [ARG]  call the public METHOD of a component at PATH (what onClick does)
    ///   type PATH TEXT           set the InputField's text
    ///   wait SECONDS             run frames for that long
    ///   show                     each active panel with its texts, input fields and buttons
    ///   open PATH                activate an object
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
                    Click(Object(w[1]), w[2], w.Length > 3 ? w[3] : null);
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

    static void Click(GameObject go, string method, string arg)
    {
        foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m != null)
            {
                m.Invoke(c, arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
                return;
            }
        }
        throw new ArgumentException("no method " + method + " at " + Scene.PathOf(go.transform));
    }

    static object Convert(string arg, Type type)
    {
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Object(arg).GetComponent(type);
        }
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    static string Methods(Transform t)
    {
        return string.Join(" ", t.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            .Where(m => m.Name.Contains("Click") && !m.IsSpecialName).Select(m => m.Name).Distinct());
    }

    /// <summary>
    /// Active panels of Canvas and CanvasTop: their click methods, then the visible texts, input
    /// fields and buttons inside.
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
                    if (t != panel && (button || Methods(t) != ""))
                    {
                        lines.AppendLine(path + (button ? "button" + (button.interactable ? "" : " (not interactable)") : "click") + (Methods(t) == "" ? "" : " [" + Methods(t) + "]"));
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
