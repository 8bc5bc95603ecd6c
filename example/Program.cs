// The example host: loads the game's scenes and passes a player's typed commands to them, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    const string Help = "commands: wait S | click PATH | type PATH TEXT | hover PATH | leave PATH | key K[+K...] [S] | drag DX DY | scroll DY | show [PATH] | quit";

    /// <summary>
    /// Reads one command per line until input ends, quit is typed or the game asks to quit;
    /// Host.Quit then writes PlayerPrefs.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Host.Load("Intro");
        Console.WriteLine(Help);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Text after '#' is dropped, so "click HUD/Shop # open" runs "click HUD/Shop".
            line = line.Split('#')[0].Trim();
            if (line == "") continue;
            if (line == "quit") break;
            // The line splits into at most three words, so the text in "type PATH hello world"
            // keeps its space. A missing argument, bad number or unknown key throws inside Run and
            // is reported as a bad command.
            try { Run(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
        Host.Quit();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Run(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : null;
        GameObject target = arg == null ? null : Host.Find(arg);
        // Only these four commands need an object. Wait, drag and scroll also look up their number
        // as a path, but ignore the result, and show handles a missing object itself.
        if (target == null && arg != null && new[] { "click", "type", "hover", "leave" }.Contains(words[0]))
        {
            Console.WriteLine("no object at " + arg);
            return;
        }
        switch (words[0])
        {
            case "wait": Host.Wait(Number(arg)); break;
            case "click": Host.Click(target); break;
            case "type": Host.Type(target, words.Length > 2 ? words[2] : ""); break;
            case "hover": Host.Hover(target); break;
            case "leave": Host.Leave(target); break;
            case "key":
                // Key names match KeyCode without regard to case: "key leftshift+w 2" holds both
                // keys for 2 seconds, and an unknown name throws.
                var keys = arg.Split('+').Select(k => Enum.TryParse(k, true, out KeyCode key) ? key : throw new FormatException()).ToList();
                Host.Keys(keys, words.Length > 2 ? Number(words[2]) : 0);
                break;
            // A drag without a second number throws on words[2] and is reported as a bad command.
            case "drag": Host.Drag(Number(arg), Number(words[2])); break;
            case "scroll": Host.Scroll(Number(arg)); break;
            case "show":
                if (arg != null && target == null) Console.WriteLine("no object at " + arg);
                else Console.Write(Host.Show(target));
                break;
            default: Console.WriteLine("unknown command: " + words[0] + " (" + Help + ")"); break;
        }
    }
}
