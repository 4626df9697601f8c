/*
 * Drives the solo-mode screen through Play.Tap. Covered are the normal and full-screen layouts and
 * their restore on relaunch, the fret numbers, the down menu's scene buttons, the settings panel,
 * the promo link, auto-rotation, the drums, and the order in which Escape closes layers.
 */
using System.Linq;
using Torvotor.Guitar;
using Torvotor.TorvotorGUI;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;
using Names = Torvotor.Guitar.Settings.SettingsValuesNames;

public class SoloModeScreenTests
{
    static GameObject Layout(string name)
    {
        // Transform.Find also returns inactive children, which lets tests assert that a layout is
        // off.
        return Object.FindObjectOfType<SoloModeGUIManager>().transform.Find(name).gameObject;
    }

    [Fact]
    public void ChangeUIModeTogglesTheLayoutsAndTheNextStartRestoresIt()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        Assert.True(Layout("SoloModeNormalUI").activeSelf);
        // ChangeUIMode swaps to the full-screen layout and hides the promo button.
        Play.Tap(Play.Find<ChangeSoloModeGUIStateButton>("ChangeUIMode"));
        Assert.False(Layout("SoloModeNormalUI").activeSelf);
        Assert.True(Layout("SoloModeFullScreenUI").activeSelf);
        Assert.False(Layout("UIPromoButton").activeSelf);

        // The relaunch reopens SoloModeScene in the FullScreen state, with the toggle button still
        // open.
        Host.Start();
        Engine.Run(1);
        Assert.Equal("SoloModeScene", SceneManager.GetActiveScene().name);
        Assert.Equal(SoloModeGUIManager.GuiStates.FullScreen, Object.FindObjectOfType<SoloModeGUIManager>().CurrentGuiState);
        Assert.True(Layout("SoloModeFullScreenUI").activeSelf);
        Assert.True(Play.Find<ChangeSoloModeGUIStateButton>("ChangeUIMode").IsOpen);
    }

    [Fact]
    public void ShowHideFretNumbersTogglesThem()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        GameObject numbers = Object.FindObjectOfType<GuitarModel>().transform.Find("FretsInfoNumbers").gameObject;
        // Each tap flips whether FretsInfoNumbers is active.
        Play.Tap(Play.Find<UIButtonSceneManagerClick>("ShowHideFretNumbers"));
        Assert.False(numbers.activeSelf);
        Play.Tap(Play.Find<UIButtonSceneManagerClick>("ShowHideFretNumbers"));
        Assert.True(numbers.activeSelf);
    }

    [Theory]
    [InlineData("MoreApps", "MoreAppsScene")]
    [InlineData("AboutUs", "CreditsScene")]
    [InlineData("Survey", "DemoGuitarSplash")]
    [InlineData("ChangePlayMode", "ChordModeScene")]
    public void ButtonsOpenTheirScenes(string button, string scene)
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        UIDownMenuButton menu = Play.Find<UIDownMenuButton>("MenuButton");
        // FindObjectsOfType skips inactive objects, so MoreApps is not found until the menu opens.
        Assert.DoesNotContain(Object.FindObjectsOfType<UIBaseButton>(), b => b.name == "MoreApps");
        Play.Tap(menu);
        Assert.True(menu.IsOpen);
        Play.Tap(Play.Find<UIBaseButton>(button));
        // The extra step lets the scene load finish. Survey leads to DemoGuitarSplash and AboutUs
        // to CreditsScene.
        Engine.Step();
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsButtonShowsAndHidesThePanelAndClosesTheMenu()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        UIDownMenuButton menu = Play.Find<UIDownMenuButton>("MenuButton");
        Play.Tap(menu);
        // Settings opens the panel and closes the menu, so its own button is no longer found.
        // Reopening the menu and tapping it again hides the panel.
        Play.Tap(Play.Find<UIBaseButton>("Settings"));
        Assert.True(SettingsPanel.Instance.isActiveAndEnabled);
        Assert.False(menu.IsOpen);
        Assert.DoesNotContain(Object.FindObjectsOfType<UIBaseButton>(), b => b.name == "Settings");
        Play.Tap(menu);
        Play.Tap(Play.Find<UIBaseButton>("Settings"));
        Assert.False(SettingsPanel.Instance.isActiveAndEnabled);
    }

    [Fact]
    public void PromoOpensItsLinkAndAutoRotationFlipsAndShowsTheSetting()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        // Promo opens LINK_ELECTRIC_GUITAR and logs a PromoBtn event.
        Play.Tap(Play.Find<UIBaseButton>("UIPromoButton"));
        Assert.Equal(MoreAppsGUIManager.LINK_ELECTRIC_GUITAR, Application.openedURLs.Last());
        Assert.Equal("PromoBtn", Analytics.events.Last().Key);

        Play.Tap(Play.Find<UIDownMenuButton>("MenuButton"));
        UIBaseButton autoRotation = Play.Find<UIBaseButton>("AutoRotation");
        // The first tap turns on AutoRotation, switches the orientation to AutoRotation and puts
        // the button in the ENABLE state. The second tap restores LandscapeLeft and NORMAL.
        Play.Tap(autoRotation);
        Assert.True(Settings.Instance.GetBoolValue(Names.AutoRotation));
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Assert.Equal(UIBaseButton.BUTTON_STATE.ENABLE, autoRotation.state);
        Play.Tap(autoRotation);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal(UIBaseButton.BUTTON_STATE.NORMAL, autoRotation.state);
    }

    [Fact]
    public void EscapeClosesTheTopmostLayerFirstAndThenAsksToExit()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        // Builds a stack of layers: the metronome shown, the menu open, the settings panel open
        // and a rate-us popup on top.
        Settings.Instance.SetValue(Names.Metronome, true);
        Metronome.Instance.gameObject.SetActive(true);
        Play.Tap(Play.Find<UIDownMenuButton>("MenuButton"));
        SettingsPanel.Instance.ShowHide();
        Object.Instantiate(Resources.Load<RateUsPopUp>("RateUsPopUp"));

        // Escape closes the popup first. Next it closes the metronome and clears its setting. Then
        // it closes the menu and the settings panel together. Finally it opens the exit popup.
        Play.Escape();
        Assert.Null(Object.FindObjectOfType<RateUsPopUp>());
        Assert.True(Metronome.Instance.gameObject.activeSelf);
        Play.Escape();
        Assert.False(Metronome.Instance.gameObject.activeSelf);
        Assert.False(Settings.Instance.GetBoolValue(Names.Metronome));
        Assert.True(Play.Find<UIDownMenuButton>("MenuButton").IsOpen);
        Play.Escape();
        Assert.False(Play.Find<UIDownMenuButton>("MenuButton").IsOpen);
        Assert.False(SettingsPanel.Instance.isActiveAndEnabled);
        Play.Escape();
        Assert.True(Object.FindObjectOfType<ExitPopUp>());
        // Escape closes the exit popup and No also closes it; Yes sets quitRequested.
        Play.Escape();
        Assert.Null(Object.FindObjectOfType<ExitPopUp>());
        Play.Escape();
        Play.Tap(Play.Find<UIButtonTextClick>("No"));
        Assert.Null(Object.FindObjectOfType<ExitPopUp>());
        Play.Escape();
        Play.Tap(Play.Find<UIButtonTextClick>("Yes"));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void DrumButtonTogglesTheDrums()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        PlayDrumSoloMode drums = Play.Find<PlayDrumSoloMode>("PlayDrums");
        // The first tap shows the drum effect, hides Off, starts the drum source and logs
        // PlayDrumsBtn with isPlaying true. The second tap stops the drums and shows Off again.
        Play.Tap(drums);
        Assert.True(drums.transform.Find("NutkiSmallFX").gameObject.activeSelf);
        Assert.False(drums.transform.Find("Off").gameObject.activeSelf);
        Assert.True(Play.Sounds()[1].isPlaying);
        Assert.Equal(true, Analytics.events.Last(e => e.Key == "PlayDrumsBtn").Value["isPlaying"]);
        Play.Tap(drums);
        Assert.False(Play.Sounds()[1].isPlaying);
        Assert.True(drums.transform.Find("Off").gameObject.activeSelf);
    }
}
