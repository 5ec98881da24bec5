using System;
using System.Globalization;
using UnityEngine;

// The start: does the host's part (Unity's player loop, the screen, the taps, the typing and the drags) and nothing more.
// It starts the player on the Init scene and reads one command a line from standard input:
//   tap NAME      tap the active object of that name or path (NAME#N: the N-th of those that share it)
//   type NAME TEXT  type the text into that field
//   slide NAME VALUE  drag that slider to the value (0 to 1)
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
                case "type":
                    parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 2 || !UICamera.Type(parts[1], parts.Length < 3 ? "" : parts[2]))
                    {
                        Console.WriteLine("no active field: " + (parts.Length < 2 ? "" : parts[1]));
                    }
                    break;
                case "slide":
                    parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 3 || !UICamera.Slide(parts[1], float.Parse(parts[2], CultureInfo.InvariantCulture)))
                    {
                        Console.WriteLine("no active slider: " + (parts.Length < 2 ? "" : parts[1]));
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
                    Console.WriteLine("commands: tap NAME, type NAME TEXT, slide NAME VALUE, wait SECONDS, screen, quit");
                    break;
            }
        }
    }
}
