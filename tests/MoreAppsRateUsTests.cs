/*
 * Covers the more-apps screen and the rate-us popup. Link taps are checked against
 * Application.openedURLs and Analytics.events. The popup is followed across repeated launches made
 * by Relaunch, and each answer stores its PopUpStates value in Settings.
 */
using System.Linq;
using Torvotor.Guitar;
using Torvotor.TorvotorGUI;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;
using Names = Torvotor.Guitar.Settings.SettingsValuesNames;

public class MoreAppsRateUsTests
{
    [Fact]
    public void MoreAppsLinksOpenTheirMarketPagesAndBackReturnsToTheLastMode()
    {
        Play.Launch(GameManager.Scenes.MoreAppsScene);
        Play.Tap(Play.Find<UIButtonClick>("dino"));
        // The dino button opens LINK_DINO_THE_BEAST and logs dino as its target.
        Assert.Equal(MoreAppsGUIManager.LINK_DINO_THE_BEAST, Application.openedURLs.Last());
        Assert.Equal("dino", Analytics.events.Last().Value["target"]);
        Play.Tap(Play.Find<UIButtonClick>("UIBackButton"));
        Engine.Step();
        Assert.Equal("ChordModeScene", SceneManager.GetActiveScene().name);

        GameManager.Instance.LoadScene(GameManager.Scenes.MoreAppsScene);
        Engine.Step();
        // Escape works like the back button and returns to the last play mode.
        Play.Escape();
        Engine.Step();
        Assert.Equal("ChordModeScene", SceneManager.GetActiveScene().name);
    }

    static bool PopUpShown()
    {
        // FindObjectOfType yields null when no popup exists, which converts to false.
        return Object.FindObjectOfType<RateUsPopUp>();
    }

    static void Relaunch()
    {
        // Without true the saved settings stay, so each call counts as one more launch.
        Host.Start();
        Engine.Run(1);
    }

    [Theory]
    [InlineData("RateUsYes", RateUsManager.PopUpStates.RateDone, false)]
    [InlineData("RateUsDont", RateUsManager.PopUpStates.DontShowAgain, false)]
    [InlineData("RateUsNo", RateUsManager.PopUpStates.ShowAgain, true)]
    public void RateUsShowsOnTheSecondAndFifthLaunchUntilAnswered(string button, RateUsManager.PopUpStates state, bool shownAgain)
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        Assert.False(PopUpShown());
        Relaunch();
        // The popup appears on the second launch.
        Assert.True(PopUpShown());
        Play.Tap(Play.Find<UIButtonTextClick>(button));
        Assert.False(PopUpShown());
        // The stored state follows the button: RateUsYes gives RateDone, RateUsDont gives
        // DontShowAgain and RateUsNo gives ShowAgain. Only RateUsYes opens the store page for this
        // app and logs a RateUs event.
        Assert.Equal((int)state, Settings.Instance.GetIntValue(Names.RateUSPopUpStates));
        Assert.Equal(button == "RateUsYes", Application.openedURLs.Contains("market://details?id=" + Application.identifier));
        Assert.Equal(button == "RateUsYes", Analytics.events.Any(e => e.Key == "RateUs"));
        GameManager.Instance.LoadScene(GameManager.Scenes.ChordModeScene);
        Engine.Run(1);
        Assert.False(PopUpShown());
        Relaunch();
        Relaunch();
        Assert.False(PopUpShown());
        // This is the fifth launch. The third and fourth showed nothing, and only the ShowAgain
        // answer brings the popup back here.
        Relaunch();
        Assert.Equal(shownAgain, PopUpShown());
    }
}
