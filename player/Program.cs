using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start: opens the prefs file (args[0], default player-prefs.txt), loads the splash scene
    /// and runs frames at Application.targetFrameRate against the wall clock, applying the typed
    /// commands (one a line, read on another thread) between frames, one command a frame.
    /// `wait S` holds the commands after it for S seconds of frames; `quit` or the end of input
    /// quits.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            PlayerPrefs.Open(args.Length > 0 ? args[0] : "player-prefs.txt");
            Scenes.Register();
            Engine.LoadScene(Scenes.Splash);

            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) lines.Add(line);
                lines.Add(null);
            });
            reader.IsBackground = true;
            reader.Start();

            var clock = Stopwatch.StartNew();
            double gameTime = 0, resumeAt = 0, nextFrame = 0;
            while (true)
            {
                if (gameTime >= resumeAt && lines.TryTake(out string line))
                {
                    string command = line?.Trim();
                    if (command == null || command == "quit") break;
                    if (command == "wait" || command.StartsWith("wait "))
                    {
                        if (float.TryParse(command.Substring(4), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                            resumeAt = gameTime + seconds;
                        else
                            Console.WriteLine("? expected wait S (seconds): " + command);
                    }
                    else
                    {
                        try { Commands.Run(command); }
                        catch (Exception e) { Console.Error.WriteLine("[Exception] " + e); }
                    }
                }

                float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
                Engine.Frame(dt);
                gameTime += dt;
                nextFrame += dt;
                double ahead = nextFrame - clock.Elapsed.TotalSeconds;
                if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
                else if (ahead < -0.25) nextFrame = clock.Elapsed.TotalSeconds;
            }
            Engine.Quit();
        }
    }
}
