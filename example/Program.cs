using System;
using System.Linq;
using UnityEngine;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using QUAVITO;
using QUAVITO.Monetisation;
using Facebook.Unity;
using PlayFab;
using static Bullsi;

/// <summary>
/// The start: does the engine's part for the game's first scene and steps the game.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Host.Reset();
        Console.WriteLine("Persistent data: " + Application.persistentDataPath);

        // The scene fader's prefab, blank but for what SceneFader looks up.
        GameObject fader = Host.CreatePrefab("Prefabs/Scene Fader");
        fader.AddComponent<SceneFader>().animator = fader.AddComponent<Animator>();

        // The loading scene: the app controller, going on to the title.
        string loadingScene = Scene.Loading.GetStringValue();
        string titleScene = Scene.Title.GetStringValue();
        LoadingAppController loading = null;
        Host.RegisterScene(loadingScene, () =>
        {
            loading = new GameObject("Loading App Controller").AddComponent<LoadingAppController>();
            loading.nextScene = Scene.Title;
        });
        SceneManager.LoadScene(loadingScene);
        Host.Step(2f);
        Console.WriteLine("Services: AdMob banner " + (AdmobController.IsBannerAdsEnabled ? "on" : "off")
            + " (" + AdmobController.BannerPlacement + "), interstitials " + (AdmobController.IsInterstitialAdsEnabled ? "on" : "off")
            + "; coins validator " + (UnityEngine.Object.FindObjectOfType<PlayFabCoinsValidator>() != null ? "running" : "missing")
            + "; PlayFab title " + PlayFabSettings.TitleId + "; Facebook " + (FB.IsInitialized ? "initialised" : "not initialised"));

        // The intro clip ends: its animation event.
        Console.WriteLine("Intro animation finished at " + Time.time.ToString("0.00") + " s");
        loading.SendMessage("OnAnimationFinished");

        bool titleAsked = Host.RunUntil(() => Host.SceneLoads.Contains(titleScene), 30f);
        Host.Step(0.1f);

        // On a first start there is no earlier login to resume: the player signs in as a guest,
        // as from the menu's login prompt.
        if (!PlayFabLoginManager.IsLoggedIn)
        {
            Console.WriteLine("No earlier login resumed: signing in as a guest");
            bool? guest = null;
            PlayFabLoginManager.LoginWithDeviceID(success => guest = success);
            Host.RunUntil(() => guest != null, 10f);
        }
        Host.Step(0.5f);
        Host.Quit();

        Console.WriteLine("Scenes loaded: " + string.Join(", ", Host.SceneLoads));
        OnlineProfile profile = ProfileManager.currentProfile as OnlineProfile;
        Console.WriteLine("Logged in: " + PlayFabLoginManager.IsLoggedIn + (profile == null ? "" :
            ", PlayFab id " + profile.membershipId + ", " + profile.loginType + " \"" + profile.fullName + "\", " + profile.coins + " coins"));
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name + " after " + Time.time.ToString("0.00") + " s");
        return titleAsked ? 0 : 1;
    }
}
