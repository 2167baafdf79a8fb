// The start: a console program doing the Unity player's part. It builds the two scenes (Scenes),
// starts Menu, and turns typed commands into clicks and frames until `quit` or the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>The length of one frame, in seconds.</summary>
    public const float FrameTime = 1 / 30f;
    /// <summary>
    /// Printed for an unknown command, and when a known one lacks a word or gets a number that does
    /// not parse.
    /// </summary>
    const string Usage = "Commands: press NAME | click CITY | click CITY CITY (a road) | slide NAME VALUE | wait SECONDS | show | quit";

    public static void Main()
    {
        Start();
        string line;
        // Application.isQuitting is checked before reading, so no line is read after the game asks
        // to quit; ReadLine returns null at the end of input.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Command(line);
        Application.Quit();
    }

    public static void Start()
    {
        Engine.SetScenes(("Menu", Scenes.BuildMenu), ("Game", Scenes.BuildGame));
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
        // A frame of zero seconds runs the loaded menu once without moving time on.
        Engine.Frame(0);
    }

    public static void Command(string line)
    {
        // Runs of spaces count as one; a blank line gives no words, so FirstOrDefault returns null
        // and the command does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "press":
                    Button button = Find<Button>(words[1]);
                    // In the message, button converts to bool: a found but disabled button can't
                    // be pressed now, and a null one is not on screen.
                    if (button == null || !button.interactable)
                        Console.WriteLine(words[1] + (button ? " can't be pressed now" : ": no such button on screen"));
                    else
                        button.onClick.Invoke();
                    break;
                case "click":
                    // One name looks up a city; more names look up the first road with both ends
                    // among the words, so "click Brent Avon" also finds an Avon–Brent road.
                    Component target = words.Length == 2 ? Find<City>(words[1])
                        : Find<Road>(r => words.Contains(r.from.name) && words.Contains(r.to.name));
                    if (target)
                        Engine.Click(target.gameObject);
                    else
                        Console.WriteLine(string.Join(" ", words.Skip(1)) + ": no such city or road on screen");
                    break;
                case "slide":
                    Slider slider = Find<Slider>(words[1]);
                    if (slider)
                        slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    else
                        Console.WriteLine(words[1] + ": no such slider on screen");
                    break;
                case "wait":
                    // Rounds up to whole frames: "wait 0.05" runs one frame at 0.05 and one with
                    // about 0.017 left, then stops below zero; zero or less runs none.
                    for (float time = float.Parse(words[1], CultureInfo.InvariantCulture); time > 0; time -= FrameTime)
                        Engine.Frame(FrameTime);
                    return;
                case "show":
                    foreach (var root in Engine.Objects.Where(o => o.transform.parent == null))
                        Show(root, "");
                    return;
                default:
                    Console.WriteLine(Usage);
                    return;
            }
            // Only press, click and slide reach this zero-second frame; the other commands return
            // before it.
            Engine.Frame(0);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // Missing words and bad numbers land here; any other exception is not caught.
            Console.WriteLine(Usage);
        }
    }

    public static T Find<T>(string name) where T : Component => Find<T>(c => c.name == name);

    /// <summary>
    /// Looks only at objects active in the hierarchy, in Engine.Objects order, and returns the
    /// first existing matching component, or null.
    /// </summary>
    public static T Find<T>(Func<T, bool> match) where T : Component
        => Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c && match(c));

    /// <summary>Prints the active objects that show something: texts, sprites, sliders and buttons.</summary>
    static void Show(GameObject go, string indent)
    {
        // An inactive object is skipped with all its children, so hidden popups print nothing.
        if (!go.activeSelf)
            return;
        var parts = new List<string>();
        if (go.GetComponent<Road>() is Road road)
            parts.Add("road " + road.from.name + "-" + road.to.name);
        if (go.GetComponent<Text>() is Text text)
            parts.Add("\"" + text.text + "\"");
        if (go.GetComponent<Graphic>() is Graphic graphic && !graphic.color.Equals(Color.white))
            parts.Add("color " + graphic.color);
        Image image = go.GetComponent<Image>();
        if (image && image.sprite)
            parts.Add("[" + image.sprite.name + "]");
        // fillAmount defaults to 1, so only a partly filled image shows; for example, 0.5 prints
        // "fill 0.50".
        if (image && image.fillAmount < 1)
            parts.Add("fill " + image.fillAmount.ToString("0.00"));
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer renderer)
            parts.Add("[" + renderer.sprite?.name + "] at " + go.transform.position);
        if (go.GetComponent<Slider>() is Slider slider)
            parts.Add("slider " + slider.value.ToString("0.##"));
        if (go.GetComponent<Button>() is Button button)
            parts.Add(button.interactable ? "button" : "button, disabled");
        var children = go.transform.Cast<Transform>().ToList();
        // Leaves with nothing to show are left out; a parent with children prints its bare name so
        // the tree keeps its shape.
        if (parts.Count > 0 || children.Count > 0)
            Console.WriteLine(indent + go.name + (parts.Count > 0 ? ": " + string.Join(" ", parts) : ""));
        foreach (var child in children)
            Show(child.gameObject, indent + "  ");
    }
}
