// Shared by the tests: a clean engine, the server stand-in on a free port reached through the proxy setting,
// and the game reached from its start.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Spiel : IDisposable
{
    readonly GameServer server;

    protected Spiel()
    {
        Host.Reset();
        UnityEngine.Random.InitState(1);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Settings.isPlaying = Settings.isCreatemode = Settings.newPlayer = false;
        Settings.playmode = "MENU";
        Settings.appversion = 10;
        Settings.currentplayername = null;
        LifeController.playerdead = false;
        FireTileTimer.count = 0;
        TcpListener frei = new TcpListener(IPAddress.Loopback, 0);
        frei.Start();
        int port = ((IPEndPoint)frei.LocalEndpoint).Port;
        frei.Stop();
        server = new GameServer(Path.Combine(AppContext.BaseDirectory, "data.xml"));
        server.Start(port);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    public void Dispose()
    {
        server.Stop();
        Assert.Empty(Host.Errors);
    }

    // The start scene, signed in with Play Games as that player; a known player goes on into the game scene.
    protected void Start(string id = "g100")
    {
        PlayGamesPlatform.PlayerId = id;
        SceneManager.Register("Game", Scenes.GameScene);
        Scenes.StartScene();
        Host.Frame();
        Find<PLAYGOOGLE>().startlogin();
        Host.Run(0.2f);
    }

    // The game scene's main menu, reached from the start as a known player, with its lists loaded.
    protected void Game(string id = "g100")
    {
        Start(id);
        Assert.NotNull(Find<LevelManager>());
        Host.Run(0.2f);
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static bool Printed(string text)
    {
        return Host.Printed.Exists(p => p.Contains(text));
    }
}
