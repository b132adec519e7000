// The host's part: starts a game's scene, finds objects by name and carries out the typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using SelbeRio.Visual;
using UnityEngine;

public static class Host
{
    /// <summary>Builds the scene of the game whose start class is startClass, then runs its first frame.</summary>
    public static void Start(string startClass, int? seed = null)
    {
        MethodInfo build = typeof(Scenes).GetMethod(startClass, BindingFlags.Public | BindingFlags.Static);
        if (build == null) throw new ArgumentException("No scene for " + startClass);
        Engine.Reset(seed);
        Engine.Load(() => build.Invoke(null, null));
        Engine.Frame();
    }

    /// <summary>
    /// The first active object of that name (or else any of that name); "a/b" names b under a;
    /// "name#N" the N-th active one (#1 the first), for clones that share a name.
    /// </summary>
    public static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#'), nth = 1;
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int n))
        {
            nth = n;
            path = path.Substring(0, hash);
        }
        GameObject[] all = Engine.Roots.SelectMany(Tree).Where(go => PathOf(go).EndsWith("/" + path) || PathOf(go) == path).ToArray();
        GameObject found = all.Where(go => go.activeInHierarchy).Skip(nth - 1).FirstOrDefault() ?? (nth == 1 ? all.FirstOrDefault() : null);
        return found ?? throw new ArgumentException("no object named " + path);
    }

    static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

    static System.Collections.Generic.IEnumerable<GameObject> Tree(GameObject go)
    {
        yield return go;
        foreach (Transform child in go.transform)
        {
            foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }
    }

    /// <summary>
    /// The active objects under the named one (every root if none), indented, with what they show: a sequence's
    /// child, a number display's number, a sprite other than the blank one.
    /// </summary>
    public static string Show(string path = null)
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject root in path == null ? Engine.Roots.ToArray() : new[] { Find(path) }) Show(root, 0, text);
        return text.ToString();
    }

    static void Show(GameObject go, int depth, StringBuilder text)
    {
        if (!go.activeInHierarchy || go.hideFlags == HideFlags.HideInHierarchy) return;
        text.Append(new string(' ', depth * 2)).Append(go.name);
        ObjectSequence sequence = go.GetComponent<ObjectSequence>();
        if (sequence != null) text.Append(" [" + sequence.CurrentChildIndex + "]");
        NumberDisplay display = go.GetComponent<NumberDisplay>();
        if (display != null) text.Append(" = " + display.number);
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.sprite != null && sprite.sprite.name != "blank") text.Append(" (" + sprite.sprite.name + ")");
        text.AppendLine();
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, text);
    }

    static Vector3 Point(string xy)
    {
        string[] parts = xy.Split(',');
        return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), 0);
    }

    /// <summary>Carries out one command line; false on quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "show":
                Console.Write(Show(words.Length > 1 ? words[1] : null));
                break;
            case "click":
                Engine.Click(Find(words[1]));
                break;
            case "drag":
                Engine.MouseDown(Find(words[1]));
                foreach (string point in words.Skip(2)) Engine.MouseMove(Point(point));
                Engine.MouseUp();
                break;
            case "key":
                Engine.Key(Enum.Parse<KeyCode>(words[1]));
                break;
            case "touch":
                Engine.Touch(Find(words[1]), Find(words[2]));
                break;
            case "part":
                Engine.Part(Find(words[1]), Find(words[2]));
                break;
            case "send":
                Engine.SendMessage(Find(words[1]), words[2]);
                break;
            case "wait":
                Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        return true;
    }
}
