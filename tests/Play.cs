using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using HVRCORE;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a scene as the example does: fresh controllers and saved values, frames of the example's length.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly HostController Right = new HostController();
    protected readonly HostController Left = new HostController();

    protected Play()
    {
        HVRController.m_RightController = Right;
        HVRController.m_LeftController = Left;
        PlayerPrefs.DeleteAll();
        AudioListener.volume = 1;
        Global.Instance.isChinese = false;
        Scenes.Register();
    }

    /// <summary>
    /// Releases keys and mouse and removes the licence flag that outlives its scene, so the next test starts clean.
    /// </summary>
    public void Dispose()
    {
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode))) Engine.SetKey(key, false);
        Engine.SetMouseButton(0, false);
        foreach (GameObject g in Engine.Objects.Where(g => g.name == "LoadFlag"))
        {
            g.SetActive(false);
            UnityEngine.Object.Destroy(g);
            Engine.Step(Scenes.FrameTime);
        }
    }

    protected static void Load(string scene)
    {
        Engine.LoadScene(scene);
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.HasQuit; i++) Engine.Step(Scenes.FrameTime);
    }

    protected static void Seconds(float s)
    {
        Frames((int)Math.Ceiling(s / Scenes.FrameTime));
    }

    /// <summary>
    /// Presses for one frame, then releases for one frame.
    /// </summary>
    protected static void Tap(HostController hand, ButtonType button)
    {
        hand.Press(button, true);
        Frames(1);
        hand.Press(button, false);
        Frames(1);
    }

    /// <summary>
    /// A live object by path from its root, e.g. "UI/Shop/Slot1".
    /// </summary>
    protected static GameObject Obj(string path)
    {
        string[] parts = path.Split('/', 2);
        GameObject root = Engine.Objects.First(g => g.name == parts[0] && g.transform.parent == null);
        return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
    }

    protected static T Get<T>(string path)
    {
        return Obj(path).GetComponent<T>();
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
    }

    protected static int Count(string name)
    {
        return Engine.Objects.Count(g => g.name == name);
    }

    /// <summary>
    /// Runs the action and returns what the game logged as errors meanwhile.
    /// </summary>
    protected static string Errors(Action action)
    {
        TextWriter old = Console.Error;
        var errors = new StringWriter();
        Console.SetError(errors);
        try { action(); }
        finally { Console.SetError(old); }
        return errors.ToString();
    }

    static int port;

    /// <summary>
    /// A loopback port nothing listens on.
    /// </summary>
    protected static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int free = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return free;
    }

    /// <summary>
    /// Starts the server stand-in once, on a free loopback port, and points the example at it.
    /// </summary>
    protected static void UseServers()
    {
        if (port != 0) return;
        port = FreePort();
        Servers.GameServers.Start(port);
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
    }
}
