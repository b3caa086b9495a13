using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's scene is global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on an empty scene, with its own PlayerPrefs file and the console captured.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Engine.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    // A new active object with the component, placed at the position.
    protected static T Make<T>(string name, Vector3 position = default(Vector3), Transform parent = null) where T : Component
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.position = position;
        return g.AddComponent<T>();
    }
}
