/*
 * Reads commands from standard input, one per line, and acts each one out by driving the engine
 * frame by frame. Main creates a Session and prints what Start returns. It then hands each line to
 * Run until input ends or Application.Quit has set Engine.QuitCalled. Session points Engine.Report
 * at its own output list, so sounds, destroys, scene loads and script errors raised during frames
 * collect there. Flush returns those lines with a status line and empties the list. Commands
 * become held keys, axis values, trigger or collision messages, SendMessage calls or button
 * clicks, and they run inside Engine.Frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the title screen and plays the scenes from commands on standard input,
/// one a line, until input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // With the invariant culture, floats and vectors in reports print with a dot as the
        // decimal separator whatever the machine's locale, because their ToString formatting
        // follows the current culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Session session = new Session();
        session.Start().ForEach(Console.WriteLine);
        string line;
        // QuitCalled is tested before ReadLine, so once a command has quit the game no further
        // line is read.
        while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
        {
            session.Run(line).ForEach(Console.WriteLine);
        }
    }
}

/// <summary>
/// Runs one command a call and gives back what happened, then a status line.
/// </summary>
public class Session
{
    private readonly List<string> output = new List<string>();

    public Session()
    {
        // Every report raised during frames lands in this list until Flush takes it. Assigning
        // replaces any earlier handler, so the last Session created receives the reports.
        Engine.Report = output.Add;
        // Must come before Start, because Engine.LoadScene throws for a name that was never
        // registered.
        Scenes.Register();
    }

    public List<string> Start()
    {
        // The first frame loads the scene, the second starts it.
        SceneManager.LoadScene("TitleScreen");
        Engine.Frame();
        Engine.Frame();
        return Flush(true);
    }

    public List<string> Run(string line)
    {
        // Runs of spaces give no empty words, so "wait   1" works. A blank line returns nothing,
        // not even a status line.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return new List<string>();
        }
        try
        {
            // The rest of the line after the command word keeps its inner spaces, so names with
            // spaces can be found. For example, "click  Credits Button " trims to "click  Credits
            // Button", Substring(5) leaves "  Credits Button", and Trim gives "Credits Button".
            Do(words, line.Trim().Substring(words[0].Length).Trim());
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // ArgumentExceptions carry their own text, such as an unknown command or a missing
            // object. A FormatException from Number or a missing word (IndexOutOfRange) gives a
            // generic line instead. Flush(false) leaves out the status line.
            output.Add(e is ArgumentException ? e.Message : "bad arguments for " + words[0]);
            return Flush(false);
        }
        return Flush(true);
    }

    private void Do(string[] words, string rest)
    {
        switch (words[0])
        {
            case "wait":
                Frames(Number(words[1]));
                break;
            case "press":
            case "hold":
                // A press holds the key for Engine.Step, which Frames turns into exactly one
                // frame. "hold Jump 1" holds it for 1 / 0.02 = 50 frames.
                float seconds = words[0] == "press" ? Engine.Step : Number(words[2]);
                Input.SetKey(words[1], true);
                Frames(seconds);
                // One more frame sees the release.
                Input.SetKey(words[1], false);
                // After the last held frame, Input.NextFrame copied the key into heldBefore, so in
                // this frame GetKeyUp is true for it.
                Engine.Frame();
                break;
            case "axis":
                float value = Number(words[2]), duration = Number(words[3]);
                Input.SetAxis(words[1], value);
                Frames(duration);
                // The axis goes back to 0 without an extra frame, so it reads 0 from the next
                // command on.
                Input.SetAxis(words[1], 0);
                break;
            case "enter":
            case "exit":
                string message = words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
                Collider a = ColliderOf(words[1]), b = ColliderOf(words[2]);
                // The messages go out in the frame's contact slot, after FixedUpdate and before
                // Update. Each side receives the other's collider, and enter and exit take the
                // same path.
                Engine.Frame(() => { a.gameObject.SendMessage(message, b); b.gameObject.SendMessage(message, a); });
                break;
            case "touch":
                Collider first = ColliderOf(words[1]), second = ColliderOf(words[2]);
                Engine.Frame(() =>
                {
                    first.gameObject.SendMessage("OnCollisionEnter", new Collision(second));
                    second.gameObject.SendMessage("OnCollisionEnter", new Collision(first));
                });
                break;
            case "event":
                GameObject target = Find(words[1]);
                string method = words[2];
                Engine.Frame(() =>
                {
                    if (!target.SendMessage(method))
                    {
                        output.Add("no receiver for " + method + " on " + target.name);
                    }
                });
                break;
            case "click":
                Button button = Find(rest).GetComponent<Button>() ?? throw new ArgumentException(rest + " is not a button");
                Engine.Frame(button.Click);
                break;
            case "show":
                output.Add(Show(Find(rest)));
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Frames(float seconds)
    {
        // Seconds are rounded to whole frames, with a floor of one. For example, 0.1 / 0.02 gives
        // 5 frames, while 0 or a negative value still gives 1 frame.
        for (int i = Math.Max(1, (int)Math.Round(seconds / Engine.Step)); i > 0; i--)
        {
            Engine.Frame();
        }
    }

    public static GameObject Find(string name)
    {
        // When several objects share a name, the first one in Engine.Objects order is used.
        return Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);
    }

    private static Collider ColliderOf(string name)
    {
        return Find(name).GetComponent<Collider>() ?? throw new ArgumentException(name + " has no collider");
    }

    private static string Show(GameObject go)
    {
        Transform t = go.transform;
        string shown = $"{go.name}: active {go.activeSelf}, position {t.position}, rotation {t.rotation}, scale {t.localScale}";
        Rigidbody body = go.GetComponent<Rigidbody>();
        Animator animator = go.GetComponent<Animator>();
        Text text = go.GetComponent<Text>();
        Button button = go.GetComponent<Button>();
        if (body != null)
        {
            shown += $", velocity {body.velocity}, useGravity {body.useGravity}";
        }
        if (animator != null)
        {
            // Parameters print in key order, because the animator keeps them in a
            // SortedDictionary.
            shown += ", animator " + string.Join(" ", animator.parameters.Select(p => p.Key + "=" + p.Value));
        }
        if (text != null)
        {
            shown += $", text \"{text.text}\" {text.color}";
        }
        if (button != null)
        {
            shown += ", interactable " + button.interactable;
        }
        return shown;
    }

    // The lines reported since the last command, then the status line.
    private List<string> Flush(bool status)
    {
        // The lines are copied before Clear, so the returned list survives the next command's
        // reports.
        List<string> lines = new List<string>(output);
        output.Clear();
        if (status)
        {
            // The first Player in object order is used. On the title screen there is none, so
            // metal and carrying show "-" and "nothing".
            Player player = Engine.Objects.Select(o => o.GetComponent<Player>()).FirstOrDefault(p => p != null);
            IngameStateManager state = IngameStateManager.Instance;
            UpgradeManager shop = UpgradeManager.Instance;
            // Lists the active cameras and canvases, which shows which views and UI panels are up.
            IEnumerable<GameObject> showing = Engine.Objects.Where(o => o.activeInHierarchy && (o.GetComponent<Camera>() != null || o.GetComponent<Canvas>() != null));
            lines.Add($"[{Time.time:F2}s] scene {Engine.SceneName} | state {(state == null ? "-" : state.State.ToString())}"
                + $" | metal {(player == null ? "-" : player.MetalInventory.ToString())}"
                + $" | carrying {(player == null || player.carriedObject == null ? "nothing" : player.carriedObject.name)}"
                + $" | upgrades {(shop == null ? "-" : string.Join(",", shop.UnlockedUpgrades.Select(u => u.Name).DefaultIfEmpty("none")))}"
                + $" | showing {string.Join(", ", showing.Select(o => o.name))}");
        }
        return lines;
    }
}
