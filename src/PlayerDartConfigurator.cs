/*
 * Builds each listed dart object from the current profile's dart choices when the scene starts.
 */
using UnityEngine;
using static Bullsi;

public class PlayerDartConfigurator: MonoBehaviour
{
    #region Unity

    [Header("Darts")]
    [Tooltip("Any dart objects to be configured from the player's profile")]
    public GameObject[] dartObjects;

    public void Start()
    {
        ConfigureDartWithProfile(ProfileManager.currentProfile);
    }

    #endregion

    #region Configuration

    public void ConfigureDartWithProfile(Profile profile)
    {
        DartConfig[] configs = profile.darts;
        for (int i = 0; i < dartObjects.Length; i++)
        {
            if (dartObjects[i] != null)
                DartBuilder.BuildDart(configs[i % configs.Length], dartObjects[i], true);
        }
    }

    #endregion
}
