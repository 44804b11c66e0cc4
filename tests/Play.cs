// Starts the game as the start (example/) does, on a save made fresh for each test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string Save;
    static List<(FieldInfo, object)> fresh;

    // Static state as it was before the first run: arrays and collections are new copies.
    static object Copy(object value) => value is Array a ? a.Clone() : value is UnityEngine.Events.UnityEvent ? new UnityEngine.Events.UnityEvent()
        : value?.GetType().GetMethod("Clear", Type.EmptyTypes) != null ? Activator.CreateInstance(value.GetType()) : value;

    /// <summary>A new run of the game, as a new process would start it; the save is kept only when given.</summary>
    public static void Start(string save = null)
    {
        fresh = fresh ?? typeof(GameManager).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes())
            .Where(t => !t.ContainsGenericParameters && !t.Name.Contains('<') && t != typeof(ReceiptServer))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();
        foreach (var (field, value) in fresh) field.SetValue(null, Copy(value));
        Save = save ?? Path.Combine(Path.GetTempPath(), "drift-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Save);
        Scenes.Register();
        ReceiptServer.Start();
        SceneManager.LoadScene("Loading");
        Engine.Frame();
    }

    public static void ToMain(string save = null)
    {
        Start(save);
        Engine.Run(3.1f);
        Assert.Equal("Main", Scene);
    }

    /// <summary>Into the race through the stage select, as a player would.</summary>
    public static void Race(int stage)
    {
        ToMain();
        Do("MapSelectPanel SetClicked " + stage / 12);
        Find<UIMapBtnInfo>("Stage" + stage).CanPlay = true;
        Do("Stage" + stage + " GoPlay");
        Engine.Frame();
        Assert.Equal("Game", Scene);
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static string Do(string line) => Program.Command(line);
    public static T Find<T>(string name) => Engine.FindAny(name).GetComponent<T>();
    public static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;
    public static bool Shown(string name) => Engine.FindAny(name)?.activeInHierarchy == true;
    public static GameManager Manager => Find<GameManager>("GameManager");

    public static void Until(Func<bool> done, float seconds = 15)
    {
        for (float t = 0; !done() && t < seconds; t += Engine.frameTime) Engine.Frame();
    }
}
