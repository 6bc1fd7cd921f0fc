// The start, standing in for the Unity player on a phone: it starts the Splash scene and runs the
// player's commands from standard input, each followed by one frame, until the input ends or the
// game quits.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives one game from text commands. Every command except wait and a blank line is followed by
/// exactly one frame.
/// </summary>
public class Session
{
    /// <summary>
    /// Each frame is one thirtieth of a second before Time.timeScale is applied.
    /// </summary>
    public const float FrameLength = 1f / 30;

    public static void Main()
    {
        Start().Run(Console.In);
    }

    /// <summary>
    /// A fresh start of the game: its saved PlayerPrefs, its scenes and prefabs, the Splash scene.
    /// </summary>
    public static Session Start()
    {
        // Reset comes first because it clears the scenes and assets that Register adds. LoadScene
        // builds Splash right away rather than at the end of a frame.
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("Splash");
        return new Session();
    }

    public bool Quit => Engine.quit;

    public void Run(TextReader input)
    {
        string line;
        // Reading stops as soon as a frame sets Engine.quit, even if input remains.
        while (!Engine.quit && (line = input.ReadLine()) != null)
            Command(line);
    }

    public void Command(string line)
    {
        // Splits the line into the command and the rest. A blank line returns without running a
        // frame.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    Console.WriteLine("wait takes seconds: " + argument);
                    return;
                }
                // The number of frames is seconds over FrameLength, rounded. For example, "wait 2"
                // runs 60 frames and "wait 0.01" runs none. It returns here, so no extra frame
                // follows.
                for (int i = 0; i < Math.Round(seconds / FrameLength) && !Engine.quit; i++)
                    Engine.Frame(FrameLength);
                return;
            case "click":
                Click(argument);
                break;
            case "key":
                if (Enum.TryParse(argument, out KeyCode key))
                    Engine.pressed.Add(key);
                else
                    Console.WriteLine("unknown key: " + argument);
                break;
            case "send":
                Send(argument);
                break;
            case "show":
                foreach (GameObject go in Engine.objects.Where(go => go.transform.parent == null).ToList())
                    Show(go.transform, 0);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        Engine.Frame(FrameLength);
    }

    /// <summary>
    /// Taps the topmost active, interactable button with that name or path.
    /// </summary>
    static void Click(string name)
    {
        // The name matches a whole path or its last segments, such as "Story" for "Canvas/Story".
        // Engine.objects is in creation order, so LastOrDefault picks the most recently made
        // match.
        Button button = Engine.objects
            .Where(go => go.activeInHierarchy && (Path(go.transform) == name || Path(go.transform).EndsWith("/" + name)))
            .Select(go => go.GetComponent<Button>())
            .LastOrDefault(b => b != null && b.enabled && b.interactable);
        if (button == null)
            Console.WriteLine("no button to click: " + name);
        else
            button.onClick.Invoke();
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    static void Send(string argument)
    {
        // The form is "object method [argument]". The argument is passed as a string, or null when
        // absent, and only active objects are found by name.
        string[] words = argument.Split(' ', 3);
        GameObject target = GameObject.Find(words[0]);
        if (words.Length < 2 || target == null)
            Console.WriteLine("no object to send to: " + argument);
        else
            target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
    }

    static void Show(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        // An inactive object and its whole subtree are left out.
        if (!go.activeSelf)
            return;
        string line = new string(' ', depth * 2) + go.name;
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled)
            line += " \"" + text.text + "\"";
        Button button = go.GetComponent<Button>();
        if (button != null && !(button.enabled && button.interactable))
            line += " (not interactable)";
        Animator animator = go.GetComponent<Animator>();
        if (animator != null && animator.clip != null)
            line += " clip: " + animator.clip;
        SkeletonGraphic skeleton = go.GetComponent<SkeletonGraphic>();
        if (skeleton != null)
            line += " animation: " + skeleton.AnimationState.animation;
        if (go.GetComponent<AudioSource>()?.mute == true)
            line += " (muted)";
        Console.WriteLine(line);
        foreach (Transform child in t.children)
            Show(child, depth + 1);
    }
}
