using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays the engine's host: loads a scene by name, runs frames at 60 a second, prints the screen
/// when it changes and carries out the commands typed on standard input.
/// </summary>
public static class Program
{
    static string shown = "";

    public static void Main(string[] args)
    {
        Scenes.Register();
        Console.WriteLine("Commands: a button's caption clicks it; send <object> <method> [value]; load <Scene>; wait <seconds>.");
        Engine.Load(args.Length > 0 ? args[0] : "Splash");
        // Standard input is read on its own thread so that a ReadLine waiting for input never
        // holds up frames.
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            // Marks the end of input, so the main loop stops once the last queued line has been
            // taken.
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!Engine.quit && !commands.IsCompleted)
        {
            string command;
            if (commands.TryTake(out command)) Carry(command.Trim());
            Step();
            Thread.Sleep(16);
        }
    }

    static void Step()
    {
        string scene = Engine.scene;
        Engine.Frame(1f / 60f);
        string text = "=== " + scene + Environment.NewLine + string.Join(Environment.NewLine, Engine.screen);
        if (text != shown) Console.WriteLine(text);
        shown = text;
    }

    static void Carry(string command)
    {
        // Splits into at most four pieces, so the value of a send keeps its inner spaces.
        string[] words = command.Split(new char[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float seconds;
        if (words[0] == "send" && words.Length >= 3)
        {
            if (!Engine.Send(words[1], words[2], words.Length > 3 ? words[3] : null)) Console.WriteLine("No object named " + words[1]);
        }
        else if (words[0] == "load" && words.Length == 2) Engine.Load(words[1]);
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds))
        {
            // Runs frames back to back without sleeping: "wait 2" runs about 120 frames at once.
            for (float t = 0f; t < seconds && !Engine.quit; t += 1f / 60f) Step();
        }
        else if (!Engine.Click(command)) Console.WriteLine("No button \"" + command + "\" on the screen.");
    }
}
