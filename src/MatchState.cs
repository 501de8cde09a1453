/*
 * Holds the setup of one match and a PlayerMatchInfo per player, and saves or loads both through a
 * bit stream. The config constructor picks the players from the game type and creates one empty
 * match info per profile, so profiles and matchInfos line up by index. Serialize writes the rule
 * fields and then, for each player, a 3-bit profile kind followed by that player's data. Restore
 * reads the same order and rebuilds profiles from the kind rather than from stored player data.
 * matchName and tournamentName are not written, so after Restore they stay null.
 */
using static Bullsi;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchState : BitStore.Serializable
{
    /// <summary>
    /// These numeric values go into the stream as 3-bit tags, so renumbering them changes how saved
    /// matches load.
    /// </summary>
    private enum ProfileType
    {
        NONE                = 0,
        LoggedInHuman       = 1,
        PredefinedCPU       = 2
    }

    public List<Profile>     profiles = null;
    public string               matchName = null;
    public string               tournamentName = null;
    public PlayerMatchInfo[]    matchInfos = null;

    public GameType             gameType;
    public GameRules            gameRules;
    public int                  startingScore;
    public int                  totalSets;
    public int                  totalLegsPerSet;
    public int                  minimumReplayScore;


    #region Constructors
    public MatchState()
    {

    } // MatchState

    public MatchState(MatchConfig matchConfig, string newTournamentName = null)
    { 
        // Initialised from the match configuration
        matchName = matchConfig.matchName;
        tournamentName = newTournamentName;
        gameType = matchConfig.gameType;
        gameRules = matchConfig.gameRules;
        startingScore = matchConfig.startingScore;
        totalSets = matchConfig.totalSets;
        totalLegsPerSet = matchConfig.totalLegsPerSet;
        minimumReplayScore = matchConfig.minimumReplayScore;
        profiles = new List<Profile>();

        switch(gameType)
        {
            // A tournament vs a randomly picked predefined CPU opponent
            case GameType.Tournament:
                profiles.Add(ProfileManager.currentProfile);
                // Unity's int Random.Range excludes the upper bound, so this picks an index from 0
                // to Length - 1.
                int opNum = UnityEngine.Random.Range(0, matchConfig.opponents.Length);
                profiles.Add(matchConfig.opponents[opNum]);
                break;

            case GameType.Practice:
                profiles.Add(ProfileManager.currentProfile);
                break;

            case GameType.MultiPlayer_HotSwap:
                profiles.Add(LocalProfile.CreatePlayer1());
                profiles.Add(LocalProfile.CreatePlayer2());
                break;
        }

        // One info per profile, in the same order. Serialize reads profiles[i] for each
        // matchInfos[i], so both must keep the same length.
        matchInfos = new PlayerMatchInfo[profiles.Count];
        for(int i = 0; i < profiles.Count; ++i)
        {
            matchInfos[i] = new PlayerMatchInfo();
        }
    } // MatchState


    public MatchState(BitStore.Reader reader)
    {
        Restore(reader);
    } // MatchState
    #endregion Constructors


    #region Serialisation
    public void Serialize(BitStore.Writer writer)
    {
        writer.WriteByteAlignedInteger(1, 1);

        writer.WriteBits((uint)gameType, 10);
        writer.WriteBits((uint)gameRules, 10);
        writer.WriteBits((uint)startingScore, 11);
        writer.WriteBits((uint)totalSets, 5);
        writer.WriteBits((uint)totalLegsPerSet, 7);
        writer.WriteBits((uint)minimumReplayScore, 8);
        // The count has 3 bits, so at most 7 players fit in a save.
        writer.WriteBits((uint)matchInfos.Length, 3);
        for (int i = 0; i < matchInfos.Length; ++i)
        {
            Profile profile = profiles[i];
            // A profile that is neither kind is saved as NONE with no further data. Restore skips
            // it, so it comes back with neither a profile nor a match info.
            ProfileType profileType = (profile is OnlineProfile) ? ProfileType.LoggedInHuman : (profile is CPUProfile) ? ProfileType.PredefinedCPU : ProfileType.NONE;
            writer.WriteBits((uint)profileType, 3);
            switch(profileType)
            {
                case ProfileType.LoggedInHuman:
                    matchInfos[i].Serialize(writer);
                    break;
                case ProfileType.PredefinedCPU:
                    CPUProfile cpuProfile = profile as CPUProfile;
                    // Only the CPU identifier is stored; Restore rebuilds the full profile from it
                    // through LoadConfig.
                    writer.WriteBits((uint)cpuProfile.restorationIdentifier, 10);
                    matchInfos[i].Serialize(writer);
                    break;
            }
        }
    } // Serialize


    public void Restore(BitStore.Reader reader)
    {
        uint uniqueVersionTag = (uint)reader.ReadByteAlignedInteger(1);			// this is the first piece of data ALL saves should have

        RestoreVersion1(reader, (Int32)uniqueVersionTag);
        
    } // Restore
    
    private void RestoreVersion1(BitStore.Reader reader, int versionBeingLoaded)
    {
        gameType = (GameType)reader.ReadBits(10);
        gameRules = (GameRules)reader.ReadBits(10);
        startingScore = (int)reader.ReadBits(11);
        totalSets = (int)reader.ReadBits(5);
        totalLegsPerSet = (int)reader.ReadBits(7);
        minimumReplayScore = (int)reader.ReadBits(8);
        int infosCount = (int)reader.ReadBits(3);
        List<PlayerMatchInfo>       readInfos = new List<PlayerMatchInfo>();
        profiles = new List<Profile>();
        for(int i = 0; i < infosCount; ++i)
        {
            ProfileType profileType = (ProfileType)reader.ReadBits(3);
            switch(profileType)
            {
                case ProfileType.LoggedInHuman:
                    // The human slot is filled with whichever profile is current at load time, not
                    // with anything read from the stream.
                    profiles.Add(ProfileManager.currentProfile);
                    readInfos.Add(new PlayerMatchInfo(reader));
                    break;
                case ProfileType.PredefinedCPU:
                    Bullsi.CPUProfile profile = (Bullsi.CPUProfile)reader.ReadBits(10);
                    CPUProfile cpuProfile = profile.LoadConfig();
                    profiles.Add(cpuProfile);
                    readInfos.Add(new PlayerMatchInfo(reader));
                    break;
            }
        }
        matchInfos = readInfos.ToArray();
    } // RestoreVersion1
    #endregion Serialisation
    
} // class MatchState
