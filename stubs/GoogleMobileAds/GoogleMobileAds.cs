// Stand-in for the Google Mobile Ads SDK: banner and interstitial adverts that load and show at once, raising their events on later frames.
using System;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>The stand-in's timing settings (the real namespace holds the SDK's internals).</summary>
    public static class AdsStandInSettings
    {
        /// <summary>How long a shown interstitial stays open, in real seconds: the environment variable
        /// ADMOB_STANDIN_SHOW_SECONDS, default 1.</summary>
        public static float InterstitialShowSeconds
        {
            get
            {
                float seconds;
                string text = Environment.GetEnvironmentVariable("ADMOB_STANDIN_SHOW_SECONDS");
                if (text != null && float.TryParse(text, System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out seconds) && seconds >= 0f)
                {
                    return seconds;
                }
                return 1f;
            }
        }
    }
}

namespace GoogleMobileAds.Api
{
#pragma warning disable 0067 // events the stand-in never raises (failures, leaving the application)

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is ignored here; the SDK's builder adds it to the request's test
            /// devices.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    /// <summary>
    /// Only two positions here; the SDK's AdPosition also has Center and the four corners.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        private bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// The ad unit id, size and position are ignored and nothing is drawn here, whereas the
        /// SDK's BannerView creates a native banner at that position.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Host.Post(() =>
            {
                if (!destroyed && OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        /// <summary>
        /// Does nothing here; in the SDK, Hide takes the banner off the screen.
        /// </summary>
        public void Hide()
        {
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }

    public class InterstitialAd
    {
        private bool destroyed;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Host.Post(() =>
            {
                if (destroyed)
                {
                    return;
                }
                loaded = true;
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            loaded = false;
            Host.Post(() =>
            {
                if (OnAdOpening != null)
                {
                    OnAdOpening(this, EventArgs.Empty);
                }
                Host.Post(() =>
                {
                    if (OnAdClosed != null)
                    {
                        OnAdClosed(this, EventArgs.Empty);
                    }
                }, GoogleMobileAds.Common.AdsStandInSettings.InterstitialShowSeconds);
            });
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
