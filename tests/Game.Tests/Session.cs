using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A start of the game as the player has it: the scene that play/ loads, driven by the same
/// commands. A new session starts the game afresh, as a new process would (static state reset);
/// with fresh false it keeps the saved progress, as a restart does. What the game prints (sounds,
/// ad requests) is kept; a script's exception fails the test.
/// </summary>
public sealed class Session : IDisposable
{
    readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    readonly TextWriter stdout = Console.Out, stderr = Console.Error;

    public Session(bool fresh = true)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".txt"));
        if (fresh) PlayerPrefs.DeleteAll();
        ResetStatics();
        Console.SetOut(output);
        Console.SetError(errors);
        Scene.Load();
        Engine.Frame(Commands.FrameTime);
    }

    /// <summary>Runs the commands; returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string c in commands) Commands.Run(c);
        return output.ToString().Substring(start);
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static bool Shows(string name) { return GameObject.Find(name) != null; }
    public static string Label(string name) { return Find(name).GetComponent<UILabel>().text; }

    /// <summary>Starts level n from the main menu (it must be open) and closes its briefing.</summary>
    public string StartLevel(int n)
    {
        string said = Do("click PlayBtn", "click LevelModeBtn");
        for (int page = 0; page < (n - 1) / 10; page++) said += Do("click NextBtn");
        return said + Do("click Level" + ((n - 1) % 10 + 1), "click PlayBtn", "wait 0.6", "click okBtn");
    }

    /// <summary>Swipes so that the crosshair at the centre of the screen comes onto the point.</summary>
    public void Aim(Vector3 point)
    {
        Transform cam = Camera.main.transform;
        Vector3 d = cam.InverseTransformDirection(point - cam.position);
        float scale = Camera.main.fov * 0.0167f * Data.LingMinDu;
        float yaw = Mathf.Rad2Deg * (float)Math.Atan2(d.x, d.z);
        float pitch = Mathf.Rad2Deg * (float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
        Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "swipe {0} {1}", yaw / scale, pitch / scale));
    }

    /// <summary>Aims at the enemy's body (or head) and fires one shot.</summary>
    public string Shoot(GameObject enemy, bool head = false)
    {
        Aim(head ? enemy.GetComponent<Enemy>().headobj.position : enemy.transform.position + Vector3.up * 1.3f);
        return Do("press FireBtn", "release FireBtn");
    }

    /// <summary>Shoots at the live enemies until none is left or the shots run out.</summary>
    public string KillAll(bool head = false, int shots = 200)
    {
        string said = string.Empty;
        GameObject[] live;
        while (shots-- > 0 && (live = GameObject.FindGameObjectsWithTag("Gangsters")).Length > 0)
        {
            said += Shoot(live[0], head) + Do("wait 0.2");
        }
        return said;
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
        string log = errors.ToString();
        int at = log.IndexOf("Exception:");
        Assert.True(at < 0, at < 0 ? null : log.Substring(at, Math.Min(1500, log.Length - at)));
    }

    /// <summary>
    /// The game's static state as a new process has it: every static field back to its default, the
    /// static initializers run again, the messenger's table emptied.
    /// </summary>
    static void ResetStatics()
    {
        MessengerInternal.eventTable.Clear();
        foreach (Assembly a in new[] { typeof(Data).Assembly, typeof(RiseSdk).Assembly })
        {
            foreach (Type t in a.GetTypes())
            {
                FieldInfo[] fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (t.ContainsGenericParameters || Array.Exists(fields, f => f.IsInitOnly)) continue;
                foreach (FieldInfo f in fields)
                {
                    if (!f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
                if (t.TypeInitializer == null) continue;
                DynamicMethod init = new DynamicMethod("init", null, null, t.Module, true);
                ILGenerator il = init.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                init.Invoke(null, null);
            }
        }
    }
}
