// The example host: does the engine's part for the game's scripts on the stand-in in stubs/. It
// registers the scenes, loads scene 0, and turns typed commands into frames of game time and into
// the clicks, touches and trigger entries a player would make.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const float FrameSeconds = 0.02f;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // MethodInfo.Invoke in Click wraps whatever the called script throws in a
            // TargetInvocationException, so the inner message is printed when there is one. A
            // failed command, including a missing argument word, is reported and the loop goes on
            // to the next line.
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    /// <summary>A new run: the scenes in build order and scene 0 loaded.</summary>
    public static void Start()
    {
        // Reset has to come first: it also empties the scene list, so registering before it would
        // leave no scenes.
        Engine.Reset();
        Scenes.Register();
        // LoadScene only records the request; LoadPendingScene then builds scene 0 at once, so its
        // objects exist before the first command is read.
        SceneManager.LoadScene(0);
        Engine.LoadPendingScene();
    }

    public static void Run(string line)
    {
        // Runs of spaces count as one separator, so the words of rest are joined again with single
        // spaces: "touch   Car1" and "touch Car1" find the same object.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "wait":
                // The seconds become a whole number of 0.02 s frames: "wait 1" gives 50 frames,
                // and "wait 0.01" gives 0.5, which Math.Round takes to the even 0, so no frame
                // runs.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameSeconds); i > 0; i--)
                    Engine.Frame(FrameSeconds);
                break;
            case "click":
                // Form is "click <object> <method> [argument words]"; the words from the fourth on
                // are joined into one argument, which is empty when none are given.
                Click(Find(words[1]), words[2], string.Join(" ", words.Skip(3)));
                break;
            case "touch":
                GameObject touched = Find(rest);
                // The null-conditional gives null when the object has no Collider, so a missing
                // collider and a disabled one are both refused.
                if (touched.GetComponent<Collider>()?.enabled != true)
                    throw new ArgumentException(rest + " can't be touched now");
                touched.SendMessage("OnMouseDown");
                break;
            case "enter":
                // Form is "enter <object> <other>": the first object's scripts get OnTriggerEnter
                // with the second object's Collider, which is null if it has none.
                Find(words[1]).SendMessage("OnTriggerEnter", Find(words[2]).GetComponent<Collider>());
                break;
            case "gui":
                // The rest of the line is stored in GUILayout.pressed before OnGUI is sent to
                // every started script, so one command answers one GUI pass.
                GUILayout.pressed = rest;
                Engine.Send("OnGUI");
                break;
            case "load":
                SceneManager.LoadScene(rest);
                // Built at once, as in Start, rather than at the end of the next frame.
                Engine.LoadPendingScene();
                break;
            case "show":
                // Only active root objects are listed; Show then walks down through their active
                // children.
                foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                    Show(root, 0);
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so an inactive or missing name gives this error
    /// rather than null.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    /// <summary>What a UI event wired to that method of one of the object's scripts does.</summary>
    static void Click(GameObject target, string method, string arg)
    {
        // The first script on the object that has a public method of that name wins; later scripts
        // with the same method are never called.
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = script.GetType().GetMethod(method);
            if (m == null)
                continue;
            ParameterInfo[] parameters = m.GetParameters();
            // A method with parameters gets the argument converted to its first parameter's type
            // with the invariant culture, so "click Menu Select 3" passes the int 3 and "0.5"
            // parses the same in every locale.
            m.Invoke(script, parameters.Length == 0 ? null : new[] { Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture) });
            return;
        }
        throw new ArgumentException("no method " + method + " on " + target.name);
    }

    static void Show(Transform t, int depth)
    {
        // Two spaces of indent per level of depth.
        string line = new string(' ', depth * 2) + t.gameObject.name;
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            if (c is Text text && text.text != "") line += " text=\"" + text.text + "\"";
            if (c is Slider slider) line += " slider=" + slider.value + "/" + slider.maxValue;
            if (c is Image image) line += " fill=" + image.fillAmount + (image.enabled ? "" : " image-off");
            if (c is Button button) line += button.interactable ? " interactable" : " not-interactable";
            if (c is CanvasGroup group) line += " alpha=" + group.alpha.ToString("0.##", CultureInfo.InvariantCulture);
            if (c is Collider collider && !collider.enabled) line += " collider-off";
            // Shows the clip name and the play count, as "played=winSoundx1", and "sound" when no
            // clip is recorded.
            if (c is AudioSource audio && audio.plays > 0) line += " played=" + (audio.lastPlayed?.name ?? "sound") + "x" + audio.plays;
            if (c is AudioSource muted && muted.mute) line += " muted";
        }
        // Position, rotation and scale are printed only when they differ from their defaults by
        // more than 0.001, which keeps untouched objects to a single name.
        if (Vector3.Distance(t.localPosition, Vector3.zero) > 0.001f) line += " pos=" + t.localPosition;
        if (Vector3.Distance(t.localEulerAngles, Vector3.zero) > 0.001f) line += " rot=" + t.localEulerAngles;
        if (Vector3.Distance(t.localScale, Vector3.one) > 0.001f) line += " scale=" + t.localScale;
        Console.WriteLine(line);
        // Inactive children are skipped together with their whole subtrees.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf)
                Show(t.GetChild(i), depth + 1);
    }
}
