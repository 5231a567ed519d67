// The start: reads the player's commands from standard input, one a line, and prints the screen after each.
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Game.Start();
        Console.WriteLine(Game.Screen());
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Game.Run(line));
    }
}
