// The start: loads InitScene as the engine would, then reads commands from standard input, one a
// line, and prints the player's trace as it comes. PlayerPrefs are saved at the end of input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // The prefs file is the word after --prefs; when the flag is absent or is the last
        // argument, null is passed.
        int prefs = Array.IndexOf(args, "--prefs");
        Host.Start(args.Contains("--android"), prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : null, Console.WriteLine);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string answer = Host.Command(line);
            // Commands that print nothing, such as frames and hold, return null and add no line.
            if (answer != null) Console.WriteLine(answer);
        }
        PlayerPrefs.Save();
    }
}

public static class Host
{
    public static void Start(bool android, string prefsFile, Action<string> output)
    {
        // Reset runs before onTrace is set and before anything is loaded. The platform is set
        // before the prefs and the first scene are loaded.
        Player.Reset();
        Player.onTrace = output;
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        PlayerPrefs.Load(prefsFile);
        // Registration must come before LoadLevel, because the scene builders are kept in
        // Player.scenes under the names LoadLevel is given.
        Scenes.Register();
        Application.LoadLevel("InitScene");
        // Three frames run before the first command is read, so every command sees the state after
        // them.
        Player.Frames(3);
    }

    // Runs one command and returns what it prints, or null.
    public static string Command(string line)
    {
        // Runs of spaces and leading or trailing blanks make no empty words; a blank line returns
        // null and prints nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        try
        {
            switch (words[0])
            {
                case "frames":
                    Player.Frames(int.Parse(words[1]));
                    return null;
                case "hold":
                    // Each comma-separated name is parsed as a KeyCode, so "hold A,B 30" passes
                    // both keys and the count 30; an unknown key name throws ArgumentException,
                    // which is handled below.
                    Player.Hold(words[1].Split(',').Select(k => Enum.Parse<KeyCode>(k)), int.Parse(words[2]));
                    return null;
                case "click":
                    // The words after the method are joined again with single spaces, so the
                    // argument may contain spaces; with no such words it is the empty string.
                    return Click(words[1], words[2], string.Join(" ", words.Skip(3)));
                case "show":
                    // The last word is the member and all words between are the path, so names
                    // with spaces work: "show bay city/ScoreText Text.text" gives the path "bay
                    // city/ScoreText" and the member "Text.text".
                    return Show(string.Join(" ", words.Skip(1).Take(words.Length - 2)), words[words.Length - 1]);
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
        {
            // A missing word gives IndexOutOfRangeException, a non-number FormatException and too
            // large a number OverflowException; other exception types are not caught here.
            return "bad command: " + line + " (" + e.Message + ")";
        }
        // Reached only when the first word matches no case.
        return "unknown command: " + line;
    }

    // A button press on the active object's behaviour that has the method, in the next frame.
    static string Click(string objectName, string methodName, string argument)
    {
        GameObject g = GameObject.Find(objectName);
        if (g == null) return "no active object " + objectName;
        // Behaviours are tried in component order, and the first whose type has a public method of
        // that name takes the click; later ones are not tried.
        foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = b.GetType().GetMethod(methodName);
            if (method == null) continue;
            ParameterInfo[] parameters = method.GetParameters();
            // Only the first parameter gets a value: the argument converted with the invariant
            // culture, so "0.5" reads the same in every locale. A method with no parameters is
            // invoked with null arguments, and an unreadable number throws FormatException, which
            // Command reports.
            object[] values = parameters.Length == 0 ? null : new[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
            Player.Press(() => method.Invoke(b, values));
            // One frame runs before Click returns, so whatever the press causes in that frame is
            // traced before the next command.
            Player.Frame();
            return null;
        }
        return "no method " + methodName + " on " + objectName;
    }

    // OBJECT is an active object's name, or a path from it to a child, active or not.
    static string Show(string path, string member)
    {
        // Only the first slash splits, so "A/B/C" finds A and then looks up the path "B/C" under
        // it.
        string[] parts = path.Split('/', 2);
        GameObject g = GameObject.Find(parts[0]);
        Transform child = g != null && parts.Length > 1 ? g.transform.Find(parts[1]) : null;
        // With a path, g becomes the child, so a missing root and a missing child both end in "no
        // object".
        if (parts.Length > 1) g = child == null ? null : child.gameObject;
        if (g == null) return "no object " + path;
        string[] names = member.Split('.');
        if (names.Length != 2) return "bad member " + member;
        // The word GameObject selects the object itself; any other word selects the first
        // component whose short type name, without namespace, matches exactly.
        object target = names[0] == "GameObject" ? g : g.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == names[0]);
        if (target == null) return "no component " + names[0] + " on " + path;
        // The loop walks from the component's own type up through its base types with
        // DeclaredOnly, so private fields declared in a base class are found too, and a member
        // declared lower down hides one further up.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo f = t.GetField(names[1], all);
            PropertyInfo p = t.GetProperty(names[1], all);
            if (f == null && p == null) continue;
            object value = f != null ? f.GetValue(target) : p.GetValue(target);
            // Engine objects print by name, null prints as "null" and other values through
            // ToString: "show MainCamera Camera.orthographicSize" prints "MainCamera
            // Camera.orthographicSize = 5".
            return path + " " + member + " = " + (value is UnityEngine.Object o ? o.name : (value ?? "null"));
        }
        return "no member " + member;
    }
}
