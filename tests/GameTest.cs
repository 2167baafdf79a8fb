using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as the start does, from cleared PlayerPrefs, and drives it with
/// the start's own commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json");
        PlayerPrefs.DeleteAll();
        Host.Start();
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Host.Command(command);
    }

    /// <summary>A new game at the level, Avon as the base, the tutorial paged through.</summary>
    protected static void NewGame(string level = "Easy") => Run("press Play", "press " + level, "click Avon", "press Next", "press Next", "press Next");

    protected static MapController Map => Object.FindObjectOfType<MapController>();
    protected static GameManager Manager => Object.FindObjectOfType<GameManager>();
    protected static City City(string name) => Host.Find<City>(name);
    protected static Road Road(string from, string to) => Map.roads.Single(r => r.from.name == from && r.to.name == to);
    protected static int Stock(int drug) => DrugController.Instanse.drugs[drug].count;
    protected static bool Shown(string name) => GameObject.Find(name);
    protected static City Infected() => Map.cities.First(c => c.painRange.Count > 0);
}
