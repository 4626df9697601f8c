/*
 * Tests the ads-free purchase. Store.MarkPaid marks the product as paid in the store before a
 * purchase or restore. Without it, StartNoAdsPayment reports false and the ads stay on. A paid
 * purchase sets NoAds, hides the banner, the AdsFree button and AdsInfo, shrinks the solo-mode
 * camera, and holds across relaunches.
 */
using GleyPlugins.Torvotor;
using Torvotor.Guitar;
using Torvotor.Guitar.GUI;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Names = Torvotor.Guitar.Settings.SettingsValuesNames;

public class PaymentTests
{
    const string StoreId = Payment.DISABLE_ADS_GOOLE_PLAY_ID;

    [Fact]
    public void AnUnpaidPurchaseChangesNothing()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        UIButtonAdsFree button = Play.Find<UIButtonAdsFree>("AdsFree");
        Play.Tap(button);
        bool? result = null;
        // The callback has run by the time the call returns, since the result is checked on the
        // next line.
        GameManager.Instance.StartNoAdsPayment(paid => result = paid);
        Assert.False(result);
        Assert.False(Settings.Instance.GetBoolValue(Names.NoAds));
        Assert.True(button.gameObject.activeSelf);
        Assert.True(AdsManager.Instance.BannerShown);
    }

    [Fact]
    public void APaidPurchaseRemovesAdsNowAndAtTheNextLaunch()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        UIButtonAdsFree button = Play.Find<UIButtonAdsFree>("AdsFree");
        GameObject adsInfo = GameObject.Find("AdsInfo");
        float normalUIHeight = Object.FindObjectOfType<GuitarModel>().soloModeNormalUIHeight;
        // While ads are on, the orthographic size is more than 0.1 above half of the background
        // plus normal UI height.
        Assert.True(Camera.main.orthographicSize > (SoloModeCamera.backgroundHeight + normalUIHeight) / 2 + 0.1f);
        Store.MarkPaid(StoreId);
        Play.Tap(button);
        Assert.True(Settings.Instance.GetBoolValue(Names.NoAds));
        Assert.False(AdsManager.Instance.BannerShown);
        Assert.False(button.gameObject.activeSelf);
        Assert.False(adsInfo.activeSelf);
        // After payment the size equals exactly that half-height, to four decimals.
        Assert.Equal((SoloModeCamera.backgroundHeight + normalUIHeight) / 2, Camera.main.orthographicSize, 4);

        Host.Start();
        Engine.Run(1);
        Assert.True(Settings.Instance.GetBoolValue(Names.NoAds));
        Assert.False(AdsManager.Instance.BannerShown);
        // The relaunch shows no interstitial.
        Assert.Equal(0, AdsManager.Instance.InterstitialsShown);
    }

    [Fact]
    public void AProductPaidBeforeIsRestoredAtLaunchAndOnRequest()
    {
        // When the product is marked paid before the first start, NoAds is restored at launch
        // without any tap.
        Host.Start(true, () => Store.MarkPaid(StoreId));
        Engine.Run(1);
        Assert.True(Settings.Instance.GetBoolValue(Names.NoAds));
        Assert.False(AdsManager.Instance.BannerShown);
        Assert.Equal(0, AdsManager.Instance.InterstitialsShown);
        Host.Start();
        Engine.Run(1);
        Assert.False(AdsManager.Instance.BannerShown);
        Assert.Equal(0, AdsManager.Instance.InterstitialsShown);

        Play.Launch();
        Store.MarkPaid(StoreId);
        // RestorePurchases applies the paid product at once and sets AdsDisabled.
        GameManager.Instance.PaymentController.RestorePurchases();
        Assert.True(Settings.Instance.GetBoolValue(Names.NoAds));
        Assert.True(AdsManager.Instance.AdsDisabled);
    }
}
