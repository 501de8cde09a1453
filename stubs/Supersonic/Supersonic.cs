// Stand-in for the Supersonic (old IronSource) ads SDK: rewarded videos and an offerwall that show at once and raise their events on later frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class SupersonicError
{
    private readonly int code;
    private readonly string description;

    public SupersonicError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public string getDescription()
    {
        return description;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}

public class SupersonicPlacement
{
    private readonly string placementName;
    private readonly string rewardName;
    private readonly int rewardAmount;

    public SupersonicPlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public int getRewardAmount()
    {
        return rewardAmount;
    }

    public override string ToString()
    {
        return placementName + " : " + rewardName + " : " + rewardAmount;
    }
}

public class SupersonicConfig
{
    private static readonly SupersonicConfig instance = new SupersonicConfig();

    public static SupersonicConfig Instance
    {
        get { return instance; }
    }

    public void setClientSideCallbacks(bool status)
    {
    }
}

#pragma warning disable 0067 // failure events the stand-in never raises

public class SupersonicEvents : MonoBehaviour
{
    public static event Action onRewardedVideoInitSuccessEvent;
    public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onOfferwallInitSuccessEvent;
    public static event Action<SupersonicError> onOfferwallInitFailEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action onOfferwallClosedEvent;
    public static event Action<SupersonicError> onOfferwallShowFailEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action<SupersonicError> onGetOfferwallCreditsFailEvent;

    internal static void RaiseRewardedVideoInitSuccess()
    {
        if (onRewardedVideoInitSuccessEvent != null)
        {
            onRewardedVideoInitSuccessEvent();
        }
    }

    internal static void RaiseRewardedVideoAdOpened()
    {
        if (onRewardedVideoAdOpenedEvent != null)
        {
            onRewardedVideoAdOpenedEvent();
        }
    }

    internal static void RaiseRewardedVideoAdRewarded(SupersonicPlacement placement)
    {
        if (onRewardedVideoAdRewardedEvent != null)
        {
            onRewardedVideoAdRewardedEvent(placement);
        }
    }

    internal static void RaiseRewardedVideoAdClosed()
    {
        if (onRewardedVideoAdClosedEvent != null)
        {
            onRewardedVideoAdClosedEvent();
        }
    }

    internal static void RaiseOfferwallInitSuccess()
    {
        if (onOfferwallInitSuccessEvent != null)
        {
            onOfferwallInitSuccessEvent();
        }
    }

    internal static void RaiseOfferwallOpened()
    {
        if (onOfferwallOpenedEvent != null)
        {
            onOfferwallOpenedEvent();
        }
    }

    internal static void RaiseOfferwallClosed()
    {
        if (onOfferwallClosedEvent != null)
        {
            onOfferwallClosedEvent();
        }
    }

    internal static void RaiseOfferwallShowFail(SupersonicError error)
    {
        if (onOfferwallShowFailEvent != null)
        {
            onOfferwallShowFailEvent(error);
        }
    }

    internal static void RaiseOfferwallAdCredited(Dictionary<string, object> credit)
    {
        if (onOfferwallAdCreditedEvent != null)
        {
            onOfferwallAdCreditedEvent(credit);
        }
    }
}

#pragma warning restore 0067

public class Supersonic
{
    private static readonly Supersonic agent = new Supersonic();

    /// <summary>Credits the offerwall owes, paid by the next getOfferwallCredits.</summary>
    private int offerwallCreditsDue;

    public static Supersonic Agent
    {
        get { return agent; }
    }

    /// <summary>
    /// Empty in this stub, as are shouldTrackNetworkState, onPause and onResume below, whereas the
    /// real SDK passes these calls on to its native library.
    /// </summary>
    public void start()
    {
    }

    public void shouldTrackNetworkState(bool track)
    {
    }

    public void onPause()
    {
    }

    public void onResume()
    {
    }

    /// <summary>
    /// The appKey and userId are ignored and success is always posted, with no network call. The
    /// real SDK checks them with its servers and can raise onRewardedVideoInitFailEvent instead.
    /// initOfferwall below does the same for the offerwall.
    /// </summary>
    public void initRewardedVideo(string appKey, string userId)
    {
        Host.Post(SupersonicEvents.RaiseRewardedVideoInitSuccess);
    }

    public void initOfferwall(string appKey, string userId)
    {
        Host.Post(SupersonicEvents.RaiseOfferwallInitSuccess);
    }

    /// <summary>Opened, then rewarded (SUPERSONIC_STANDIN_REWARD, default 10), then closed, each on a later frame.</summary>
    public void showRewardedVideo(string placementName)
    {
        // The reward name is fixed at "Coins" and the amount comes from an environment setting.
        // The real SDK takes both from the placement configured for the app on its servers.
        var placement = new SupersonicPlacement(placementName, "Coins", ReadSetting("SUPERSONIC_STANDIN_REWARD", 10));
        Host.Post(() =>
        {
            SupersonicEvents.RaiseRewardedVideoAdOpened();
            Host.Post(() =>
            {
                SupersonicEvents.RaiseRewardedVideoAdRewarded(placement);
                Host.Post(SupersonicEvents.RaiseRewardedVideoAdClosed);
            });
        });
    }

    /// <summary>Opened, then closed, each on a later frame; the next getOfferwallCredits pays
    /// SUPERSONIC_STANDIN_OFFERWALL_CREDITS (default 0: nothing). With SUPERSONIC_STANDIN_OFFERWALL_FAIL=1
    /// it fails to show, on a later frame.</summary>
    public void showOfferwall(string placementName)
    {
        if (ReadSetting("SUPERSONIC_STANDIN_OFFERWALL_FAIL", 0) == 1)
        {
            Host.Post(() => SupersonicEvents.RaiseOfferwallShowFail(new SupersonicError(509, "No ads to show")));
            return;
        }
        Host.Post(() =>
        {
            SupersonicEvents.RaiseOfferwallOpened();
            Host.Post(() =>
            {
                offerwallCreditsDue += ReadSetting("SUPERSONIC_STANDIN_OFFERWALL_CREDITS", 0);
                SupersonicEvents.RaiseOfferwallClosed();
            });
        });
    }

    public void getOfferwallCredits()
    {
        if (offerwallCreditsDue <= 0)
        {
            return;
        }
        var credit = new Dictionary<string, object>();
        credit["credits"] = offerwallCreditsDue.ToString(CultureInfo.InvariantCulture);
        offerwallCreditsDue = 0;
        Host.Post(() => SupersonicEvents.RaiseOfferwallAdCredited(credit));
    }

    private static int ReadSetting(string name, int fallback)
    {
        int value;
        string text = Environment.GetEnvironmentVariable(name);
        if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return fallback;
    }
}
