// The player's typed commands (one a line, one frame after each): show, click, send, tap [ad], key,
// slide, type, gui, wait, pause, resume, quit. PATH is slash-separated names from a root; name#N
// picks the N-th child of that name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs one command line and the frames after it; false once the player should end.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : null, rest = words.Length > 2 ? words[2] : null;
        switch (words[0])
        {
            case "show":
                foreach (GameObject go in arg is null ? EngineHost.LoadedRoots() : new[] { Find(arg) }) Show(go, 0);
                return true;
            case "click":
                Button button = Find(arg)?.GetComponent<Button>();
                if (button != null && button.gameObject.activeInHierarchy && button.interactable) Safely(button.onClick.Invoke);
                else Console.WriteLine("cannot click " + arg);
                break;
            case "send":
                Find(arg)?.SendMessage(rest.Split(' ')[0], Argument(rest));
                break;
            case "tap" when arg == "ad":
                NendAdInterstitial.Instance.TapShownAd();
                break;
            case "tap":
                EngineHost.PressMouse();
                break;
            case "key":
                // Any word after "key" is ignored; this command only ever presses Escape.
                EngineHost.PressKey(KeyCode.Escape);
                break;
            case "slide":
                Safely(() => Find(arg).GetComponent<Slider>().value = float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "type":
                Find(arg)?.GetComponent<InputField>().text = rest ?? string.Empty;
                break;
            case "gui":
                EngineHost.PressGui(line.Trim().Substring(4));
                break;
            case "wait":
                // The argument counts seconds at 30 frames a second, truncated toward zero. For
                // example, "wait 1.5" runs 45 frames with about 33 ms of sleep after each, and
                // "wait 0.02" runs none.
                for (int i = (int)(double.Parse(arg, CultureInfo.InvariantCulture) * 30); i > 0; i--)
                {
                    EngineHost.Frame();
                    Thread.Sleep(33);
                }
                return !EngineHost.QuitRequested;
            case "pause":
            case "resume":
                EngineHost.Pause(words[0] == "pause");
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return true;
        }
        EngineHost.Frame();
        return !EngineHost.QuitRequested;
    }

    /// <summary>Like Unity's event system, logs what a listener throws and goes on.</summary>
    static void Safely(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            EngineHost.Errors.Add(e);
            Console.WriteLine(e);
        }
    }

    static object Argument(string rest)
    {
        string[] parts = rest.Split(' ', 2);
        if (parts.Length < 2) return null;
        return int.TryParse(parts[1], out int number) ? number : parts[1];
    }

    public static GameObject Find(string path)
    {
        IEnumerable<Transform> level = EngineHost.LoadedRoots().Select(g => g.transform);
        Transform found = null;
        foreach (string part in path.Split('/'))
        {
            string[] pick = part.Split('#');
            int index = pick.Length > 1 ? int.Parse(pick[1]) : 1;
            found = level.Where(t => t.name == pick[0]).Skip(index - 1).FirstOrDefault();
            if (found == null)
            {
                Console.WriteLine("not found: " + path);
                return null;
            }
            level = Enumerable.Range(0, found.childCount).Select(found.GetChild);
        }
        return found.gameObject;
    }

    static void Show(GameObject go, int depth)
    {
        if (go == null || !go.activeSelf) return;
        string line = new string(' ', depth * 2) + go.name;
        if (go.GetComponent<Text>() is Text text) line += text.enabled ? " \"" + text.text.Replace("\n", "\\n") + "\"" : " [hidden]";
        if (go.GetComponent<InputField>() is InputField field) line += " \"" + field.text + "\"";
        if (go.GetComponent<Image>() is Image image) line += image.enabled ? (image.sprite != null ? " [" + image.sprite.name + "]" : "") : " [hidden]";
        if (go.GetComponent<Image>() is Image tinted && !tinted.color.Equals(Color.white)) line += " " + tinted.color;
        if (go.GetComponent<Button>() is Button button && !button.interactable) line += " (disabled)";
        if (go.GetComponent<Slider>() is Slider slider) line += " =" + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
