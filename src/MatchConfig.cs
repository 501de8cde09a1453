using System;
using static Bullsi;

/// <summary>
/// One round of a tournament: the match's rules and the CPU opponents one of whom is picked to play.
/// </summary>
[Serializable]
public class MatchConfig
{
    public string matchName;
    public GameType gameType;
    public GameRules gameRules;
    public int startingScore;
    public int totalSets;
    public int totalLegsPerSet;
    public int minimumReplayScore;
    public CPUProfile[] opponents;
}
