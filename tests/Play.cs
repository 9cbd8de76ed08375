using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the host as a user would: a fresh start in a scene, then host commands.</summary>
static class Play
{
    public static void Start(string scene, params string[] prefs)
    {
        Host.Start("disclaimer");
        foreach (string p in prefs) Host.Execute("pref " + p);
        Host.Execute("load " + scene);
    }

    /// <summary>Runs the commands and gives back what they printed.</summary>
    public static string Do(params string[] commands)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { foreach (string c in commands) Host.Execute(c); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Find(string name) { return Host.Find(name); }
    public static string Text(string name) { return Find(name).GetComponent<tk2dTextMesh>().text; }
    public static int Pref(string key) { return PlayerPrefs.GetInt(key); }
    public static string Scene { get { return Application.loadedLevelName; } }
}
