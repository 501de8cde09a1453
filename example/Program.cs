using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the game's first scene and steps the game.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Host.Reset();
        Host.Step(1f);
        Console.WriteLine("Stepped the engine for " + Time.time + " s");
        return 0;
    }
}
