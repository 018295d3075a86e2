// Stand-in for the nend interstitial SDK (NendUnityPlugin): Load raises AdLoaded with SUCCESS and
// Show raises AdShown, each call printed. Ads are a service and are not rebuilt.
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

#pragma warning disable CS0067 // raised when a person taps a shown ad, which nobody does here
        public event EventHandler<NendAdInterstitialClickEventArgs> AdClicked;
#pragma warning restore CS0067

        public void Load(string apiKey, string spotId)
        {
            Debug.Log($"NendAdInterstitial.Load({apiKey}, {spotId})");
            AdLoaded?.Invoke(this, new NendAdInterstitialLoadEventArgs { StatusCode = NendAdInterstitialStatusCode.SUCCESS });
        }

        public void Show(string spotId)
        {
            Debug.Log($"NendAdInterstitial.Show({spotId})");
            AdShown?.Invoke(this, new NendAdInterstitialShowEventArgs());
        }
    }
}
