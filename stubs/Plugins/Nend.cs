// Stand-in for the nend interstitial SDK (NendUnityPlugin): Load raises AdLoaded with SUCCESS,
// Show raises AdShown and a tap on the shown ad (the player's `tap ad`) raises AdClicked, each call
// printed. Ads are a service and are not rebuilt.
using System;
using UnityEngine;

namespace NendUnityPlugin.Common
{
    public enum NendAdInterstitialStatusCode
    {
        SUCCESS,
        INVALID_RESPONSE_TYPE,
        FAILED_AD_REQUEST,
        FAILED_AD_DOWNLOAD,
    }
}

namespace NendUnityPlugin.AD
{
    using NendUnityPlugin.Common;

    public class NendAdInterstitialLoadEventArgs : EventArgs
    {
        public NendAdInterstitialStatusCode StatusCode { get; set; }
    }

    public class NendAdInterstitialShowEventArgs : EventArgs
    {
    }

    public class NendAdInterstitialClickEventArgs : EventArgs
    {
    }

    public class NendAdInterstitial
    {
        static NendAdInterstitial instance;

        public static NendAdInterstitial Instance => instance ??= new NendAdInterstitial();

        public event EventHandler<NendAdInterstitialLoadEventArgs> AdLoaded;

        public event EventHandler<NendAdInterstitialShowEventArgs> AdShown;

        public event EventHandler<NendAdInterstitialClickEventArgs> AdClicked;

        bool shown;

        public void Load(string apiKey, string spotId)
        {
            Debug.Log($"NendAdInterstitial.Load({apiKey}, {spotId})");
            AdLoaded?.Invoke(this, new NendAdInterstitialLoadEventArgs { StatusCode = NendAdInterstitialStatusCode.SUCCESS });
        }

        public void Show(string spotId)
        {
            Debug.Log($"NendAdInterstitial.Show({spotId})");
            shown = true;
            AdShown?.Invoke(this, new NendAdInterstitialShowEventArgs());
        }

        /// <summary>A person taps the ad being shown, which leaves the ad; without a shown ad nothing happens.</summary>
        public void TapShownAd()
        {
            Debug.Log(shown ? "NendAdInterstitial: the shown ad is tapped" : "NendAdInterstitial: no ad is shown");
            if (!shown) return;
            shown = false;
            AdClicked?.Invoke(this, new NendAdInterstitialClickEventArgs());
        }
    }
}
