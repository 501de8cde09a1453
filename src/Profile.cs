using UnityEngine;
using System;
using static Bullsi;

/// <summary>
/// A player as the game shows and scores them: names, photo, how they logged in, their progress,
/// what they own and the darts they throw. Local, online and CPU players all implement it.
/// </summary>
public interface Profile
{
    string firstName { get; set; }
    string surname { get; set; }
    string nickname { get; set; }
    string fullName { get; }
    Texture2D photo { get; }
    DateTime firstLoginTime { get; }
    LoginType loginType { get; }
    Progression progress { get; }
    Inventory inventory { get; }
    DartConfig[] darts { get; set; }
}
