// The host's second start: the face redactor's scene (scripts GeneratorOfFace.FaceRedactor and ChangeValue, uGUI and
// TextMeshPro). It creates the scene's objects, hands them to the scripts' serialized fields, calls Start and stands in
// for the scene's buttons on the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GeneratorOfFace;
using Helpers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FaceRedactorScene
{
    /// <summary>The ten id counters, in the order of the script's TextID.</summary>
    public static readonly string[] Ids = { "Gender", "Profession", "Race", "Body", "Cheeks", "Nose", "Eyes", "HairStyle", "Color", "BarberStyle" };

    public readonly TextMeshProUGUI[] TextID = Ids.Select(id => new GameObject(id).AddComponent<TextMeshProUGUI>()).ToArray();

    public readonly TextMeshProUGUI ProfText = new GameObject("ProfText").AddComponent<TextMeshProUGUI>();

    public readonly Text ListCount = new GameObject("ListCount").AddComponent<Text>();

    public readonly TMP_InputField XmlText = new GameObject("XML_Text").AddComponent<TMP_InputField>();

    /// <summary>The six face-part images: Body, Cheeks, Eyes, Hair, Nose, Barber.</summary>
    public readonly Image[] Parts = new[] { "Body", "Cheeks", "Eyes", "Hair", "Nose", "Barber" }.Select(part => new GameObject(part).AddComponent<Image>()).ToArray();

    /// <summary>The buttons by name, each calling its script's method as its On Click list does.</summary>
    public readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

    public FaceRedactorScene()
    {
        var face = new GameObject("Face");
        var redactor = (MonoBehaviour)face.AddComponent(typeof(Faces).Assembly.GetType("GeneratorOfFace.FaceRedactor"));
        // the data files and face sprites, which the game loads before this scene
        redactor.StartCoroutine(LoadFilesHelper.LoadFiles(redactor));
        redactor.StartCoroutine(LoadFilesHelper.LoadStaticFiles(redactor));
        Coroutines.RunUntilIdle();

        ListCount.text = "0";
        Set(redactor, "ListCount", ListCount);
        Set(redactor, "XML_Text", XmlText);
        Set(redactor, "ProfText", ProfText);
        Set(redactor, "TextID", TextID);
        foreach (var part in Parts) Set(redactor, part.name, part.gameObject);
        for (int i = 0; i < Ids.Length; i++)
        {
            TextID[i].text = i == Ids.Length - 1 ? "0" : "1";
            var counter = TextID[i].gameObject.AddComponent(redactor.GetType().Assembly.GetType("GeneratorOfFace.ChangeValue"));
            Set(counter, "Value", TextID[i]);
            Set(counter, "Face", face);
            Buttons[Ids[i] + "Up"] = Call(counter, "TryUpValue");
            Buttons[Ids[i] + "Down"] = Call(counter, "TryDownValue");
        }
        Buttons["AddButton"] = Call(redactor, "AddFaceToList");
        Buttons["RemoveButton"] = Call(redactor, "DellFaceFromList");
        Buttons["WriteButton"] = Call(redactor, "WriteList");
        Buttons["DropAllButton"] = Call(redactor, "DropAll");
        Call(redactor, "Start")();
    }

    public static void Run()
    {
        var scene = new FaceRedactorScene();
        Console.WriteLine($"Commands: click NAME, quit. Buttons: {string.Join(", ", scene.Buttons.Keys)}.");
        while (true)
        {
            scene.Print();
            Console.Write("> ");
            string line = Console.In.ReadLine()?.Trim();
            if (line == null || line == "quit") return;
            if (line.StartsWith("click ") && scene.Buttons.TryGetValue(line.Substring(6).Trim(), out Action click)) click();
            else Console.WriteLine("unknown command");
        }
    }

    private void Print()
    {
        Console.WriteLine("----");
        Console.WriteLine(string.Join(", ", Ids.Select((id, i) => $"{id} {TextID[i].text}")));
        Console.WriteLine($"Profession: {ProfText.text}");
        Console.WriteLine(string.Join(", ", Parts.Select(part => part.gameObject.activeSelf
            ? $"{part.name}: {(part.sprite == null ? "none" : part.sprite.name)} #{ColorUtility.ToHtmlStringRGB(part.color)}"
            : $"{part.name}: hidden")));
        Console.WriteLine($"List count: {ListCount.text}");
        Console.WriteLine(XmlText.text);
    }

    private static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);

    private static Action Call(object script, string method) =>
        () => script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(script, null);
}
