using static Bullsi;

/// <summary>
/// How far a player has come: the rounds reached and saves held per tournament, and the trophies won.
/// </summary>
public interface Progression
{
    Rank rank { get; }
    int highestRoundForTournament(Tournament tournament);
    bool hasSaveDataForTournament(Tournament tournament);
    bool hasWonTrophy(Trophy trophy);
    int wonCountForTrophy(Trophy trophy);
}
