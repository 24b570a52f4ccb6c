// Test helper: starts the game as a new process would, through example/'s builders, with its data in
// a fresh folder, and drives it with the start program's typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Launch
{
    private static List<KeyValuePair<FieldInfo, object>> initial;
    private static List<object> emptyAtStart;
    private static readonly List<string> folders = new List<string>();

    static Launch()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) => folders.ForEach(f => { try { Directory.Delete(f, true); } catch (IOException) { } });
    }

    /// <summary>A new start: statics as a new process has them, the engine reset, scene 0 loaded.</summary>
    public static string Start(string dataDir = null)
    {
        if (dataDir == null)
        {
            dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            folders.Add(dataDir);
        }
        Directory.CreateDirectory(dataDir);
        Host.Reset(dataDir);
        RestoreStatics();
        Host.Reset(dataDir);
        Program.Start();
        return dataDir;
    }

    /// <summary>Boots through both boot scenes to the title.</summary>
    public static string ToTitle(string dataDir = null)
    {
        dataDir = Start(dataDir);
        Do("wait 4");
        Assert.Equal("GameScene", Host.activeScene);
        return dataDir;
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Typed.Run(c);
    }

    public static T Get<T>(string path) where T : Component
    {
        GameObject go = Typed.Find(path);
        Assert.True(go != null, "no active object " + path);
        return go.GetComponent<T>();
    }

    public static bool Shown(string path) { return Typed.Find(path) != null; }

    public static GameMain Game { get { return UnityEngine.Object.FindObjectOfType<GameMain>(); } }
    public static CircleState Plate { get { return Get<CircleState>("MainPlate"); } }
    public static float Swing { get { return Get<PendulumSwing>("Furiko").GetPendulumRotation().z; } }

    /// <summary>Runs frames past the tap cooldown and until the pendulum's angle passes the test, then taps.</summary>
    public static string TapWhen(Func<int, bool> angle)
    {
        Host.Run(0.25f);
        for (int i = 0; i < 600 && !angle((int)Math.Floor(Swing)); i++) Host.Step();
        Assert.True(angle((int)Math.Floor(Swing)), "the pendulum never reached the angle");
        return Output("click TapGround");
    }

    /// <summary>Degrees from a to b going up through 0/360.</summary>
    public static int Up(int a, int b) { return ((b - a) % 360 + 360) % 360; }

    /// <summary>Writes the backend's rows, as a tester adds other players.</summary>
    public static void Rows(string dataDir, IEnumerable<Dictionary<string, object>> rows)
    {
        Directory.CreateDirectory(Path.Combine(dataDir, "ncmb"));
        File.WriteAllText(Path.Combine(dataDir, "ncmb", "PDLFData.json"), LitJson.JsonMapper.ToJson(rows.ToList()));
    }

    public static Dictionary<string, object> Row(string id, int score, string name = "", string facebookId = "")
    {
        return new Dictionary<string, object> { { "objectId", id }, { "UserName", name }, { "FaceBookID", facebookId }, { "Language", "English" }, { "CountPlay", 1 }, { "HightScore", score } };
    }

    public static List<Dictionary<string, object>> Stored(string dataDir)
    {
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(dataDir, "ncmb", "PDLFData.json")));
        var rows = new List<Dictionary<string, object>>();
        for (int i = 0; i < data.Count; i++)
            rows.Add(data[i].Keys.ToDictionary(k => k, k => (object)data[i][k].ToString()));
        return rows;
    }

    /// <summary>Sets an environment setting for the length of a test.</summary>
    public static IDisposable Setting(string name, string value)
    {
        Environment.SetEnvironmentVariable(name, value);
        return new Undo(() => Environment.SetEnvironmentVariable(name, null));
    }

    private class Undo : IDisposable
    {
        private readonly Action action;
        public Undo(Action action) { this.action = action; }
        public void Dispose() { action(); }
    }

    /// <summary>Captures what the game prints while the commands run.</summary>
    public static string Output(params string[] commands) { return Capture(() => Do(commands)); }

    public static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(old); }
        return writer.ToString();
    }

    public static string Msg(LanguageManager.MESSAGE_ID id) { return LanguageManager.GetMessage(id); }

    // The game keeps static state; a new process starts from the initial values.
    private static void RestoreStatics()
    {
        if (initial == null)
        {
            initial = new List<KeyValuePair<FieldInfo, object>>();
            emptyAtStart = new List<object>();
            foreach (Type t in typeof(GameMain).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    object value = f.GetValue(null);
                    if (!f.IsInitOnly) initial.Add(new KeyValuePair<FieldInfo, object>(f, value));
                    else if (value is IEnumerable e && !(value is Array) && !(value is string) && !e.GetEnumerator().MoveNext()) emptyAtStart.Add(value);
                }
            }
        }
        foreach (var pair in initial) pair.Key.SetValue(null, pair.Value);
        foreach (object c in emptyAtStart) c.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(c, null);
    }
}
