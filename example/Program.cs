using System;
using System.Globalization;
using UnityEngine;

// The start: does the host's part (Unity's player loop, the screen and the taps) and nothing more.
// It starts the player on the Init scene and reads one command a line from standard input:
//   tap NAME      tap the active object of that name or path
//   wait SECONDS  run that many seconds of frames
//   screen        print the active labels' text and the active sprites' names with their object paths
//   quit
class Program
{
    static void Main()
    {
        RestServer.Start();
        Player.Start("Init", typeof(GamePlayer).Assembly);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                continue;
            }
            switch (parts[0])
            {
                case "tap":
                    if (parts.Length < 2 || !UICamera.Tap(parts[1]))
                    {
                        Console.WriteLine("no active object: " + (parts.Length < 2 ? "" : parts[1]));
                    }
                    break;
                case "wait":
                    Player.Run(parts.Length < 2 ? 1f : float.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    foreach (var text in UICamera.Screen())
                    {
                        Console.WriteLine(text);
                    }
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("commands: tap NAME, wait SECONDS, screen, quit");
                    break;
            }
        }
    }
}
