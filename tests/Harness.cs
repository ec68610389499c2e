using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine, data folder and root object for each test, booted as the start does.</summary>
public static class Harness
{
    public static void Boot()
    {
        Player.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ek-tests", Guid.NewGuid().ToString("N"));
        Program.RegisterScenes();
        new GameObject("root").AddComponent<EkRootSceneManager>();
    }

    /// <summary>The server stand-in on a free port, which the EK_SERVER_URL setting then names.</summary>
    public static void StartServer()
    {
        Environment.SetEnvironmentVariable("EK_SERVER_URL", FreeUrl());
        Program.StartServer();
    }

    /// <summary>The address of a free port on this machine.</summary>
    public static string FreeUrl()
    {
        System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port;
    }

    public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    public static bool Wait(Func<bool> condition, float seconds = 30f) { return Player.RunUntil(condition, seconds); }

    /// <summary>The text of a named child of a component (scene content is placeholders named after their fields).</summary>
    public static string Text(Component owner, string child) { return owner.transform.Find(child).GetComponent<Text>().text; }

    public static void Click(Component owner, string child) { owner.transform.Find(child).GetComponent<Button>().onClick.Invoke(); }

    public static EkDialogBox1[] Dialogs() { return UnityEngine.Object.FindObjectsOfType<EkDialogBox1>(); }

    /// <summary>Whether a dialog or toast with the message shows within the seconds.</summary>
    public static bool Shown(string message, float seconds = 10f) { return Wait(() => Dialogs().Any(d => Text(d, "messageText") == message), seconds); }
}
