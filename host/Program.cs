// The example host: it does Unity's part for the editor's scene and stands in for the screen and the mouse on the console
// (with --face-redactor, for the face redactor's scene: FaceRedactorScene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Scenes.LeftMenu;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// Runs the editor's scene by default, or the face redactor's scene when the first argument is
/// --face-redactor; each round prints the visible tree, reads one command, runs it and lets
/// coroutines advance.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.FirstOrDefault() == "--face-redactor")
        {
            FaceRedactorScene.Run();
            return;
        }

        // Any other first argument, or none as null, becomes the database file for the scene.
        UIDocument document = Launch(args.FirstOrDefault());

        Console.WriteLine("Commands: click NAME, set NAME VALUE, quit (NAME#N: the N-th element of that name).");
        while (true)
        {
            Print(document.rootVisualElement);
            Console.Write("> ");
            string line = Console.In.ReadLine();
            // End of input, a null line, stops the host as quit does.
            if (line == null || line.Trim() == "quit") return;
            // A failing command, such as set with a bad number, only prints its exception and the
            // loop goes on.
            try
            {
                Run(document.rootVisualElement, line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine($"error: {e}");
            }
            // Coroutines started by the command run until nothing is pending, so the next print
            // shows their effect.
            Coroutines.RunUntilIdle();
        }
    }

    /// <summary>Loads the editor's scene as Unity does: its script gets Awake, OnEnable and Start, and its coroutines run.</summary>
    public static UIDocument Launch(string databaseFile)
    {
        // Stored before the scene's script gets any message, so its Awake, OnEnable and Start all
        // see it.
        LeftMenuScene.DatabaseFile = databaseFile;

        // the scene of the team editor's car preview: the platform the car model stands on and the camera over it
        var sponsorsScene = new GameObject("SponsorsScene");
        // Both objects exist before the script's messages run; passing false to SetParent keeps
        // their local transform values.
        new GameObject("car-sponsors-platform").transform.SetParent(sponsorsScene.transform, false);
        new GameObject("Main Camera").AddComponent<Camera>().transform.SetParent(sponsorsScene.transform, false);

        var scene = new GameObject("LeftMenu");
        var document = scene.AddComponent<UIDocument>();
        var script = scene.AddComponent<LeftMenuScene>();
        // Messages go in Unity's order, Awake, OnEnable, Start. One the script lacks is skipped,
        // and one returning IEnumerator, as a coroutine Start does, is started as a coroutine.
        foreach (var message in new[] { "Awake", "OnEnable", "Start" })
        {
            var method = typeof(LeftMenuScene).GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method?.Invoke(script, null) is IEnumerator coroutine) script.StartCoroutine(coroutine);
        }
        // The coroutines started above run until idle before the document is handed back.
        Coroutines.RunUntilIdle();
        return document;
    }

    private static void Run(VisualElement root, string line)
    {
        // At most three parts, so a value keeps its spaces: "set Title A B" gives set, Title and
        // "A B".
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length < 2)
        {
            Console.WriteLine("unknown command");
            return;
        }

        // Only visible elements can be addressed; with no match FirstOrDefault yields a default
        // tuple whose element is null.
        var element = Visible(root).FirstOrDefault(item => item.address == parts[1]).element;
        if (element == null)
        {
            Console.WriteLine($"no visible element {parts[1]}");
            return;
        }

        string value = parts.Length > 2 ? parts[2] : "";
        switch (parts[0])
        {
            // A Button goes through Click so its clicked handlers run; any other element gets a
            // ClickEvent aimed at itself.
            case "click" when element is Button button:
                button.Click();
                break;
            case "click":
                element.SendEvent(new ClickEvent { target = element });
                break;
            case "set" when element is TextField field:
                field.value = value;
                break;
            // int.Parse follows the current culture, while doubles use the invariant culture, so
            // 0.5 needs a dot; a parse failure throws and Main prints it.
            case "set" when element is BaseField<int> field:
                field.value = int.Parse(value);
                break;
            case "set" when element is BaseField<double> field:
                field.value = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                break;
            case "set" when element is BaseField<bool> field:
                field.value = bool.Parse(value);
                break;
            case "set" when element is DropdownField field:
                field.value = value;
                break;
            // Also reached for any command word other than click and set.
            default:
                Console.WriteLine($"cannot {parts[0]} {parts[1]}");
                break;
        }
    }

    /// <summary>The visible elements in document order, with their depth and address: the name (an unnamed field
    /// goes by its type), with #N when other visible elements have the same name.</summary>
    private static List<(VisualElement element, int depth, string address)> Visible(VisualElement root)
    {
        // Addresses come from Key; elements with no key stay in the list for printing but get a
        // null address.
        var elements = Shown(root, 0).Select(item => (item.element, item.depth, key: Key(item.element))).ToList();
        // Groups keys in document order so the position within a group gives #N: two visible
        // elements named Row become Row#1 and Row#2, while a lone one stays Row.
        var names = elements.Where(item => item.key != null).GroupBy(item => item.key)
            .ToDictionary(group => group.Key, group => group.Select(item => item.element).ToList());
        return elements.Select(item => (item.element, item.depth, item.key == null ? null
            : names[item.key].Count == 1 ? item.key
            : $"{item.key}#{names[item.key].IndexOf(item.element) + 1}")).ToList();
    }

    /// <summary>
    /// An element's own name wins; an unnamed element that notifies value changes, such as a
    /// TextField, goes by its type name; anything else gets no key.
    /// </summary>
    private static string Key(VisualElement element) => !string.IsNullOrEmpty(element.name) ? element.name
        : element.GetType().GetInterfaces().Any(item => item.IsGenericType && item.GetGenericTypeDefinition() == typeof(INotifyValueChanged<>))
            ? element.GetType().Name : null;

    private static IEnumerable<(VisualElement element, int depth)> Shown(VisualElement element, int depth)
    {
        // An element hidden by display none, the hide__display class or visible false is skipped
        // along with its whole subtree.
        if (element.style.display == DisplayStyle.None || element.ClassListContains("hide__display") || !element.visible) yield break;
        yield return (element, depth);
        foreach (var child in element.Children().SelectMany(child => Shown(child, depth + 1)))
            yield return child;
    }

    private static void Print(VisualElement root)
    {
        Console.WriteLine("----");
        foreach (var (element, depth, address) in Visible(root))
        {
            string details = Details(element);
            // Elements with neither an address nor details, such as plain containers, aren't
            // printed, but their visible children still are, at their own depth.
            if (address == null && details == "") continue;
            string enabled = element.enabledInHierarchy ? "" : " (disabled)";
            string classes = element.GetClasses().Any() ? $" [{string.Join(" ", element.GetClasses())}]" : "";
            Console.WriteLine($"{new string(' ', depth)}{element.GetType().Name} {address}{details}{classes}{enabled}");
        }
    }

    /// <summary>
    /// Order matters: DropdownField and SliderInt come before the BaseField cases they derive from,
    /// so they show their choices or range.
    /// </summary>
    private static string Details(VisualElement element) => element switch
    {
        DropdownField field => $" {field.label}: \"{field.value}\" of [{string.Join(", ", field.choices ?? new List<string>())}]",
        BaseField<string> field => $" {field.label}: \"{field.value}\"",
        SliderInt field => $" {field.label}: {field.value} ({field.lowValue}..{field.highValue})",
        BaseField<int> field => $" {field.label}: {field.value}",
        BaseField<double> field => $" {field.label}: {field.value}",
        BaseField<bool> field => $" {field.label}: {field.value}",
        TextElement text when !string.IsNullOrEmpty(text.text) => $" \"{text.text}\"",
        Image image when image.image != null => $" image {image.image.width}x{image.image.height}",
        _ => ""
    };
}
