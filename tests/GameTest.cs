/*
 * Base for the game tests: each instance owns a temporary prefs file and has helpers to boot, find
 * components by path, click and read animator states. xUnit disposes the instance after each test,
 * which deletes the file and fails the test if any trace line starts with "error".
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Starts the example as the start command does and checks that no script threw on the way.
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.GetTempFileName();

    protected static void Boot(string prefsFile = null, bool android = false) { Host.Start(android, prefsFile, null); }

    protected void SavedPrefs(params string[] lines) { File.WriteAllLines(prefsFile, lines); }

    protected static T Get<T>(string path)
    {
        string[] parts = path.Split('/', 2);
        GameObject g = GameObject.Find(parts[0]);
        // Only the first path part is searched globally; the rest goes whole to transform.Find.
        return parts.Length == 1 ? g.GetComponent<T>() : g.transform.Find(parts[1]).GetComponent<T>();
    }

    protected static void Click(string obj, string method, string argument = "") { Assert.Null(Host.Command("click " + obj + " " + method + " " + argument)); }

    protected static string State(string path) { return Get<Animator>(path).state; }

    public void Dispose()
    {
        File.Delete(prefsFile);
        Assert.DoesNotContain(Player.trace, line => line.StartsWith("error"));
    }
}
