using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Content.Scripts.UI.Screens;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start's core, used by Program and the tests: loads the first scene, runs the player's
/// commands (each runs at least one frame) and prints the active screens with their texts.
/// </summary>
public class PlayerSession
{
    /// <summary>Component type names of the in-match views, printed as screens are.</summary>
    public static readonly string[] InMatchViews =
    {
        "InMatchView", "InMatchResultView", "TutorialScreen", "PauseScreen", "QuitScreen", "RestartMatchScreen",
        "NextTurnAnnouncer", "PlayerInfoPanel"
    };

    public void Start(string dataFolder)
    {
        EngineHost.Reset(dataFolder);
        GameScenes.RegisterAll();
        SceneManager.LoadScene("Loading");
        EngineHost.Frame();
    }

    /// <summary>Runs one command line; returns its output (an error line, if any) and then the screen print.</summary>
    public string Execute(string commandLine)
    {
        int frame = Time.frameCount;
        var words = commandLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string error = words.Length == 0 ? null : Run(words[0], words.Skip(1).ToArray());
        if (Time.frameCount == frame)
            EngineHost.Frame();
        return (error == null ? "" : "error: " + error + "\n") + Screen();
    }

    private static string Run(string command, string[] args)
    {
        switch (command)
        {
            case "screen":
            case "quit":
                return null;
            case "press" when args.Length > 0:
                return Press(args[0], args.Length > 1 ? string.Join(" ", args.Skip(1)) : null);
            case "click" when args.Length > 0:
                return Click(args);
            case "swipe" when args.Length == 4 && args.All(a => float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out _)):
                var p = args.Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
                Swipe(new Vector2(p[0], p[1]), new Vector2(p[2], p[3]));
                return null;
            case "wait" when args.Length == 1 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                EngineHost.Run(seconds);
                return null;
            default:
                return $"cannot read '{string.Join(" ", new[] { command }.Concat(args))}' (commands: screen, press <Component>.<Method> [argument], "
                       + "click <object name> [n], swipe <x1> <y1> <x2> <y2>, wait <seconds>, quit)";
        }
    }

    /// <summary>
    /// Calls a public method of the first active, enabled component of that type name, as a button wired to it would:
    /// only a screen's (IScreen) or UIInputHandler's, what the scenes' buttons call.
    /// </summary>
    private static string Press(string target, string argument)
    {
        int dot = target.LastIndexOf('.');
        if (dot <= 0)
            return $"press needs <Component>.<Method>, not '{target}'";
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        var component = ActiveComponents().FirstOrDefault(c => c.GetType().Name == typeName && (!(c is Behaviour b) || b.enabled));
        if (component == null)
            return $"no active {typeName}";
        if (!(component is IScreen || component is UIInputHandler))
            return $"press calls a screen or UIInputHandler only, as the scenes' buttons do; not {typeName}";
        var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1));
        if (method == null)
            return $"{typeName} has no public method {methodName} taking {(argument == null ? "no argument" : "one argument")}";
        object[] arguments = null;
        if (argument != null)
        {
            var type = method.GetParameters()[0].ParameterType;
            try
            {
                arguments = new[] { type.IsEnum ? Enum.Parse(type, argument, true) : Convert.ChangeType(argument, type, CultureInfo.InvariantCulture) };
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is InvalidCastException || ex is OverflowException)
            {
                return $"cannot read '{argument}' as {type.Name}";
            }
        }
        EngineHost.Catch(() => method.Invoke(component, arguments));
        return null;
    }

    /// <summary>Runs onClick of the n-th active, interactable button on (or under) an object of that name.</summary>
    private static string Click(string[] args)
    {
        int n = 1;
        if (args.Length > 1 && int.TryParse(args[^1], out var index))
        {
            n = index;
            args = args[..^1];
        }
        var name = string.Join(" ", args);
        var buttons = ActiveComponents().OfType<Button>().Where(b => b.enabled && b.interactable && IsNamedOrUnder(b.transform, name)).ToList();
        if (n < 1 || buttons.Count < n)
            return buttons.Count == 0 ? $"no active button on '{name}'" : $"only {buttons.Count} active buttons on '{name}'";
        EngineHost.Catch(buttons[n - 1].onClick.Invoke);
        return null;
    }

    private static bool IsNamedOrUnder(Transform t, string name)
    {
        for (; t != null; t = t.parent)
            if (t.name == name)
                return true;
        return false;
    }

    /// <summary>A pointer drag: down, six frames of moves, up, then a few frames.</summary>
    private static void Swipe(Vector2 from, Vector2 to)
    {
        EngineHost.PointerDown(from);
        EngineHost.Frame();
        for (int i = 1; i <= 6; i++)
        {
            EngineHost.PointerMove(Vector2.Lerp(from, to, i / 6f));
            EngineHost.Frame();
        }
        EngineHost.PointerUp(to);
        for (int i = 0; i < 4; i++)
            EngineHost.Frame();
    }

    private static IEnumerable<Component> ActiveComponents()
        => EngineHost.GameObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>());

    /// <summary>Each active screen or in-match view, then the active non-empty texts under it (not under a nested view).</summary>
    public string Screen()
    {
        var views = EngineHost.GameObjects.Where(g => g.activeInHierarchy)
            .Select(g => (go: g, view: g.GetComponents<Component>().FirstOrDefault(c => c is IScreen || InMatchViews.Contains(c.GetType().Name))))
            .Where(v => v.view != null).ToList();
        if (views.Count == 0)
            return "(no active screen)\n";
        var viewObjects = new HashSet<GameObject>(views.Select(v => v.go));
        var print = new StringBuilder();
        foreach (var (go, view) in views)
        {
            print.Append("== ").Append(view.GetType().Name).Append(" ==\n");
            foreach (var text in Texts(go.transform, viewObjects))
                print.Append("  ").Append(text.name).Append(": ").Append(text.text.Replace("\r", "").Replace("\n", " / ")).Append('\n');
        }
        return print.ToString();
    }

    private static IEnumerable<Text> Texts(Transform t, HashSet<GameObject> views)
    {
        foreach (var text in t.GetComponents<Text>().Where(x => x.enabled && !string.IsNullOrEmpty(x.text)))
            yield return text;
        foreach (Transform child in t)
            if (child.gameObject.activeInHierarchy && !views.Contains(child.gameObject))
                foreach (var text in Texts(child, views))
                    yield return text;
    }
}
