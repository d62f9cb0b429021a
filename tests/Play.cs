extern alias server;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives a product's scene as the start does: the game server stand-in on a free loopback port
/// (the runs reach it through HTTP_PROXY), a fresh data folder per test, the start's commands.
/// </summary>
public static class Play
{
    static WebApplication server;
    static readonly server::GameServer game = new server::GameServer();
    static string url = "http://127.0.0.1:0";
    static readonly StringWriter log = new StringWriter();

    static void StartServer()
    {
        if (server != null)
        {
            return;
        }
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        server = builder.Build();
        server.Run(game.Handle);
        server.StartAsync().GetAwaiter().GetResult();
        url = server.Urls.First();
        Environment.SetEnvironmentVariable("HTTP_PROXY", url);
        Console.SetOut(log);
    }

    /// <summary>Runs the steps while the server stand-in is stopped, then starts it again on its port with its state.</summary>
    public static void ServerDown(Action steps)
    {
        server.StopAsync().GetAwaiter().GetResult();
        server.DisposeAsync().AsTask().GetAwaiter().GetResult();
        server = null;
        try
        {
            steps();
        }
        finally
        {
            StartServer();
        }
    }

    /// <summary>Builds the product's scene on a new data folder (or the given one, for a second start).</summary>
    public static string Start(string identifier, bool debug = true, string data = null)
    {
        StartServer();
        data ??= Directory.CreateTempSubdirectory("idiom-test-").FullName;
        Scene.Build(identifier, data, debug);
        // the opened red bags are a static that a new process loads from PlayerPrefs
        UserData.dicRegBag.Clear();
        UserData.InitRegBag();
        Do("wait 0.2");
        return data;
    }

    /// <summary>Runs the start's commands; returns what they print and what the game logged meanwhile.</summary>
    public static string Do(params string[] commands)
    {
        log.GetStringBuilder().Clear();
        string output = string.Concat(commands.Select(Program.Run));
        return output + log;
    }

    /// <summary>What the game logged since the last command.</summary>
    public static string Logged => log.ToString();

    /// <summary>A release start's log-in prompt: its log-in button, the saved user, then the balance query's answer.</summary>
    public static void Login()
    {
        Do("click Canvas/PanelPrivacyLoginCrazyLanvenex(Clone) ClickLogin");
        Xunit.Assert.True(Until(() => UserInfoEntity.HasLogin() && !Active("Canvas/PanelPrivacyLoginCrazyLanvenex(Clone)")));
        Do("wait 0.5");
    }

    /// <summary>Fills the shown level's blanks with the offered characters.</summary>
    public static void Solve()
    {
        WordLevelInfo info = WordDataManager.Instance.GetLevelInfo(int.Parse(Get<UnityEngine.UI.Text>("Canvas/PanelGame/textLevel").text.Trim('第', '关')));
        foreach (int cell in info.answer)
        {
            var option = Scene.Find("Canvas/PanelGame/rootOptions").GetComponentsInChildren<UnityEngine.UI.Text>().First(t => t.text == info.word[cell]);
            Do("click Canvas/PanelGame ClickOption " + option.name.Substring(6));
        }
    }

    public static bool Until(Func<bool> condition, float seconds = 5)
    {
        return UnityHost.RunUntil(condition, seconds);
    }

    public static T Get<T>(string path) where T : Component
    {
        return Scene.Find(path).GetComponent<T>();
    }

    public static bool Active(string path)
    {
        GameObject go = Scene.Find(path);
        return go != null && go.activeInHierarchy;
    }
}
