// The start: builds the scene, runs the frames in real time and reads one command a line from standard input.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

object gate = new object();
Scene.Build();
new Thread(() =>
{
    Stopwatch clock = Stopwatch.StartNew();
    double last = 0;
    while (true)
    {
        Thread.Sleep(20);
        lock (gate)
        {
            double now = clock.Elapsed.TotalSeconds;
            Safely(() => Engine.Frame((float)(now - last)));
            last = now;
        }
    }
}) { IsBackground = true }.Start();

Console.Write(Commands.Help);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && words[0] == "run" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        Thread.Sleep(TimeSpan.FromSeconds(seconds));
    else
        lock (gate) Safely(() => Console.Write(Commands.Handle(line)));
}

// Unity logs a script's exception and goes on with the next frame.
static void Safely(Action action)
{
    try { action(); }
    catch (Exception e) { Console.WriteLine(e); }
}
