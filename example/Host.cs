// The host, in Unity's place: starts at the disclaimer scene and reads one command a line from
// standard input (see README), echoing each one and printing what happens.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
    const float Frame = 1f / 30;

    public static void Main()
    {
        Start("disclaimer");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Execute(line);
        }
    }

    public static void Start(string scene)
    {
        StandInEngine.SceneBuilder = Scenes.Build;
        StandInEngine.Reset(scene);
    }

    public static void Execute(string line)
    {
        string[] w = line.Trim().Split(' ');
        try
        {
            switch (w[0])
            {
                case "load": StandInEngine.LoadNow(w[1]); break;
                case "run": Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "tap": StandInEngine.Press(KeyCode.Mouse0); break;
                case "key": StandInEngine.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                case "send": Active(w[1]).SendMessage(w[2], w.Length > 3 ? Argument(w[2], w[3]) : null); break;
                case "show": Console.WriteLine(Show(Find(w[1]))); break;
                case "put": Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Find(w[1]).transform.position.z); break;
                case "prefs": foreach (var p in StandInEngine.Prefs.OrderBy(p => p.Key)) Console.WriteLine(p.Key + " = " + p.Value); break;
                case "pref": Pref(string.Join(" ", w, 1, w.Length - 2), w[w.Length - 1]); break;
                case "seed": UnityEngine.Random.seed = int.Parse(w[1]); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            Console.WriteLine("cannot do: " + line + " (" + e.Message + ")");
        }
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Frame); i++) StandInEngine.Frame(Frame);
    }

    /// <summary>An active object of that name, else an inactive one. A path (pause/mission1/panel)
    /// walks children by name from an object of the first name, as GameObject.Find does.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject g = GameObject.Find(names[0]) ?? StandInEngine.FindAny(names[0]);
        for (int i = 1; g != null && i < names.Length; i++)
        {
            Transform t = g.transform;
            g = Enumerable.Range(0, t.childCount).Select(c => t.GetChild(c).gameObject).FirstOrDefault(c => c.name == names[i]);
        }
        return g;
    }

    /// <summary>Only an object active in the scene can be pressed, tapped or touched.</summary>
    static GameObject Active(string path)
    {
        GameObject g = Find(path);
        return g != null && g.activeInHierarchy ? g : throw new ArgumentException("no active " + path);
    }

    /// <summary>A key may hold spaces ("Total Money"); the value is the last word.</summary>
    static void Pref(string key, string value)
    {
        int n;
        if (int.TryParse(value, out n)) PlayerPrefs.SetInt(key, n); else PlayerPrefs.SetString(key, value);
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static object Argument(string method, string text)
    {
        double number;
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
        GameObject other = Active(text);
        if (method == "OnTriggerEnter2D") return other.GetComponent<Collider2D>();
        if (method.StartsWith("OnCollision")) return new Collision2D(other);
        return other;
    }

    public static string Show(GameObject g)
    {
        string s = g.name + ": active " + g.activeInHierarchy + ", position " + g.transform.position + ", scale " + g.transform.localScale;
        var text = g.GetComponent<tk2dTextMesh>();
        if (text != null) s += ", text \"" + text.text + "\", color " + text.color;
        var sprite = g.GetComponent<tk2dBaseSprite>();
        if (sprite != null) s += ", sprite " + sprite.CurrentSprite.name + (sprite.FlipX ? " flipped" : "");
        var animator = g.GetComponent<Animator>();
        if (animator != null) s += ", animator {" + string.Join(", ", animator.flags.Select(f => f.Key + "=" + f.Value)) + "}";
        var sound = g.GetComponent<AudioSource>();
        if (sound != null) s += ", last sound " + sound.lastPlayed;
        return s;
    }
}
