using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine and the SDKs keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game through the start, with a PlayerPrefs file of its own, and plays it with the start's
/// typed commands; Out holds what the game printed.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    readonly StringWriter output = new StringWriter();

    protected Play() => Console.SetOut(output);

    public void Dispose() => File.Delete(prefs);

    protected string Out => output.ToString();

    protected static GameManager Game => Object.FindObjectOfType<GameManager>();

    protected void Boot(params string[] options) => Program.Boot(options.Concat(new[] { "--prefs", prefs }).ToArray());

    protected static void Do(params string[] commands) => Array.ForEach(commands, Program.Command);

    /// <summary>Launches the game and goes past the splash into the game scene.</summary>
    protected void Enter(params string[] options)
    {
        Boot(options);
        Do("wait 6", "click Start");
    }

    /// <summary>Five swipes, and the wait until the spinner stops.</summary>
    protected static void Round() =>
        Do("swipe 100 300 100 900 0.2", "swipe 100 300 100 900 0.2", "swipe 100 300 100 900 0.2",
            "swipe 100 300 100 900 0.2", "swipe 100 300 100 900 0.2", "wait 15");

    protected static string[] Items() => Object.FindObjectsOfType<ItemHandler>().Select(i => i.btn.image.sprite.name).ToArray();

    protected static string Part(Transform spinner, int depth) =>
        Enumerable.Range(0, depth).Aggregate(spinner, (t, _) => t.GetChild(0)).GetComponent<UnityEngine.UI.Image>().sprite.name;
}
