// Test helpers: each test loads a scene of the example and drives the stand-in's frame loop
// with a fixed Random seed; a script exception logged during the test fails it.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected Play()
    {
        Host.Seed(7);
        Host.Log = null;
        Host.Errors.Clear();
        Host.Held.Clear();
        Host.Click = false;
        Host.QuitRequested = false;
        Host.Mouse = new Vector2(0, 0);
        Time.timeScale = 1;
    }

    public void Dispose() => Assert.Empty(Host.Errors);

    protected static void Load(string scene)
    {
        Scenes.Load(scene);
        Scenes.Frame();
    }

    protected static void Wait(float seconds) => Scenes.Run(seconds);

    /// <summary>Holds the keys for the time given (one frame by default), then releases them for a frame.</summary>
    protected static void Hold(string keys, float seconds = 0)
    {
        var held = keys.Split(',');
        Host.Held.UnionWith(held);
        if (seconds > 0) Scenes.Run(seconds); else Scenes.Frame();
        Host.Held.ExceptWith(held);
        Scenes.Frame();
    }

    protected static void Point(float x, float y, bool click = false)
    {
        Host.Mouse = new Vector2(x, y);
        Host.Click = click;
        Scenes.Frame();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    protected static T[] All<T>() where T : Component => (T[])Object.FindObjectsOfType(typeof(T));
    protected static int Count(string name) => Host.Live().Count(g => g.name == name);
    protected static bool Drawn(string text) => Host.Drawn.Any(d => d.text == text);
    protected static bool Shows(Camera camera, string layer) => (camera.cullingMask & (1 << LayerMask.NameToLayer(layer))) != 0;

    /// <summary>The casualty panel: the monster's total and the ships' total.</summary>
    protected static (string monster, string ships) Panel()
    {
        int title = Host.Drawn.FindIndex(d => d.text == "Casualties");
        return (Host.Drawn[title - 2].text, Host.Drawn[title - 1].text);
    }
}
