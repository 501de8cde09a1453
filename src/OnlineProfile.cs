using System;

/// <summary>
/// A profile kept on the game's server, with a membership id, a coin balance and a save that
/// uploads what changed.
/// </summary>
public interface OnlineProfile : Profile
{
    string membershipId { get; }
    string photoURL { get; set; }
    int coins { get; }
    int stars { get; }
    void RefreshBalance();
    void Save(Action success = null, Action<string> failure = null);
}
