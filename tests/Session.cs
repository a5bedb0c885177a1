using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A start of Play with its own save folder; commands as typed, and what they printed.</summary>
sealed class Session : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly StringWriter log = new StringWriter();
    readonly bool ownFolder;
    public readonly string Folder;
    public readonly Player Player;

    public Session(string folder = null, bool phone = false)
    {
        ownFolder = folder == null;
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "play-test-" + Guid.NewGuid().ToString("N"));
        Player = new Player(output, log, Folder, phone);
    }

    /// <summary>All that was printed since the start.</summary>
    public string Printed { get { return output.ToString(); } }

    /// <summary>All that went to the log since the start.</summary>
    public string Logged { get { return log.ToString(); } }

    /// <summary>Runs the commands; returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int mark = output.GetStringBuilder().Length;
        foreach (string command in commands) Player.Command(command);
        return output.ToString().Substring(mark);
    }

    /// <summary>Taps the hit button every half second until the condition holds, at most the given seconds.</summary>
    public bool BeamUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.5f) Do("tap UpperHitButton", "wait 0.45");
        return done();
    }

    /// <summary>Beams until a man is shocked and waits for his catch, until she has caught that many more.</summary>
    public bool Catch(int count, float seconds = 30)
    {
        int goal = Game.manCount + count;
        for (float t = 0; t < seconds && Game.manCount < goal; t += 0.5f)
        {
            Do("tap UpperHitButton", "wait 0.45");
            int before = Game.manCount;
            if (Heroine.SeeOneMan) WaitUntil(() => Game.manCount > before, 8);
        }
        return Game.manCount == goal;
    }

    public bool WaitUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) Do("wait 0.1");
        return done();
    }

    /// <summary>From the title, with the tutorial off, into the game; the arrows are free after a second.</summary>
    public void StartGame()
    {
        Do("tap TutoButton", "tap StartButton", "wait 1.2");
        Assert.Equal("SchoolInner", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public static T Get<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static Heroine Heroine { get { return Find("Heroine").GetComponent<Heroine>(); } }
    public static GameManager Game { get { return Get<GameManager>(); } }
    public static DataManager Data { get { return Get<DataManager>(); } }

    public void Dispose()
    {
        if (ownFolder && Directory.Exists(Folder)) Directory.Delete(Folder, true);
    }
}
