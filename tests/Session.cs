using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Aptitude;
using SmartFoxServer;
using UnityEngine;

// A fresh engine, the server stand-in on loopback (its shipped users.txt, HTTP files of data/<http>)
// and the main scene as the player builds it.
public sealed class Session : IDisposable
{
    public static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
    public readonly StandInServer Server;

    public Session(bool server = true, bool scene = true, string http = "http")
    {
        EngineHost.Reset();
        EngineHost.PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        SFSConnect.hostName = "127.0.0.1";
        if (server)
        {
            Server = new StandInServer(Path.Combine(AppContext.BaseDirectory, "users.txt"), Path.Combine(Data, http));
            Server.Start();
            // Pings go unanswered unless a test sets a lag, so no lag comes off a game's timer by chance.
            Server.Operator("lag 600000");
        }
        if (scene) BuildMainScene();
    }

    public static void BuildMainScene()
    {
        Player.Scenes.RegisterAll();
        Player.MainScene.Build();
    }

    // Logs in on the connection GameController opened at start; true once the lobby is joined.
    public bool Login(string name = "player1", string password = "pass1")
    {
        bool lobby = false;
        SFSConnect.Instance.onUDPInitSuccess += () => lobby = true;
        if (!Until(() => SFSConnect.IsConnected)) return false;
        SFSConnect.Instance.SendLoginRequest(name, password);
        return Until(() => lobby);
    }

    public void Frames(float seconds, float step = 0.1f)
    {
        for (float t = 0; t < seconds; t += step) EngineHost.RunFrame(step);
    }

    // Runs frames in real time, at least one (as the player runs one between commands), until the
    // condition holds; false after the timeout.
    public bool Until(Func<bool> condition, float timeoutSeconds = 10)
    {
        var clock = Stopwatch.StartNew();
        while (true)
        {
            EngineHost.RunFrame(0.02f);
            if (condition()) return true;
            if (clock.Elapsed.TotalSeconds > timeoutSeconds) return false;
            Thread.Sleep(5);
        }
    }

    // The client is static: it is closed first, so the next session starts unconnected.
    public void Dispose()
    {
        if (SFSConnect.IsConnected) SFSConnect.Instance.OnApplicationQuit();
        Server?.Stop();
        EngineHost.Reset();
    }
}
