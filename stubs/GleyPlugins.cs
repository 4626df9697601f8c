// Plain stand-in for the ad service: it shows nothing, it keeps the banner's state, counts the
// interstitials it would show, tells when one has closed and remembers that ads were removed.
using UnityEngine;
using UnityEngine.Events;

namespace GleyPlugins.Torvotor
{
    public interface INoAdsPayments
    {
        void StartNoAdsPayment(UnityAction<bool> NoAdsBuyResult);
    }

    public class AdsManager
    {
        const float BannerHeightDp = 50;
        static AdsManager instance;

        public static AdsManager Instance { get { return instance ?? (instance = new AdsManager()); } }

        // Like the service, it remembers on the device that ads were removed.
        AdsManager() { AdsDisabled = PlayerPrefs.GetString("AdsDisabled") == "true"; }

        public bool AdsDisabled { get; private set; }
        public bool BannerShown { get; private set; }
        public int InterstitialsShown { get; private set; }
        public event UnityAction InterstitialClosed;

        public void ShowBanner() { BannerShown = !AdsDisabled; }
        public void HideBanner() { BannerShown = false; }

        /// <summary>With ads on, an interstitial is shown and closed; then done is called.</summary>
        public void TryShowFullScreenAd(UnityAction done, bool showImmediately)
        {
            if (!AdsDisabled)
            {
                InterstitialsShown++;
                if (InterstitialClosed != null) InterstitialClosed();
            }
            done();
        }

        public void DisableAds()
        {
            AdsDisabled = true;
            BannerShown = false;
            PlayerPrefs.SetString("AdsDisabled", "true");
            PlayerPrefs.Save();
        }

        /// <summary>A standard banner's height in main-camera units; 0 once ads are off.</summary>
        public float GetTotalBannerHeightMainCameraUnits()
        {
            if (AdsDisabled) return 0;
            return BannerHeightDp * Screen.dpi / 160 / Screen.height * 2 * Camera.main.orthographicSize;
        }
    }
}
