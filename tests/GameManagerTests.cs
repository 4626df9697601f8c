/*
 * Covers GameManager and Settings at startup and on scene changes. Settings survive relaunches and
 * are all reset when one stored value no longer parses. Memory size and screen width decide the
 * texture limit and the special-effects default, and touch support picks the input source. Loading
 * a scene drives the loading screen, ads, sounds, analytics and the remembered last mode. Each
 * test starts the app with Play.Launch or Host.Start and then reads singletons such as
 * Settings.Instance and AdsManager.Instance.
 */
using System.Linq;
using GleyPlugins.Torvotor;
using Torvotor.Guitar;
using Torvotor.GuitarGame;
using Torvotor.TorvotorGUI;
using TouchScript.InputSources;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;
using GameManager = Torvotor.Guitar.GameManager;
using Names = Torvotor.Guitar.Settings.SettingsValuesNames;

public class GameManagerTests
{
    [Fact]
    public void SettingsAreSavedAtOnceAndReadByTheNextLaunch()
    {
        Play.Launch();
        // A first launch starts at a tempo of 120.
        Assert.Equal(120, Settings.Instance.GetIntValue(Names.Tempo));
        Settings.Instance.SetValue(Names.Tempo, 90);
        // SetValue alone is enough for 90 to survive the relaunch, so values are stored as soon as
        // they are set.
        Host.Start();
        Assert.Equal(90, Settings.Instance.GetIntValue(Names.Tempo));
        Assert.Equal(2, Settings.Instance.GetIntValue(Names.LaunchCounter));
    }

    [Fact]
    public void AValueThatNoLongerParsesResetsAllSettings()
    {
        Play.Launch();
        Settings.Instance.SetValue(Names.Tempo, 90);
        // A non-number stored in an int setting makes the next launch drop every setting: the
        // tempo returns to 120 and the counter restarts at 1 rather than 2.
        Settings.Instance.SetValue(Names.LaunchCounter, "x");
        Host.Start();
        Assert.Equal(120, Settings.Instance.GetIntValue(Names.Tempo));
        Assert.Equal(1, Settings.Instance.GetIntValue(Names.LaunchCounter));
    }

    [Fact]
    public void SettingsTickStoresItsValueShowsItAndCatchesUpWhenShownAgain()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        SettingsPanel.Instance.ShowHide();
        UIButtonSettingsTick tick = Play.Find<UIButtonSettingsTick>("SpecialEffectsTick");
        // The tick starts enabled and shows a sprite.
        Assert.NotNull(tick.SpriteRenderer.sprite);
        Play.Tap(tick);
        Assert.False(Settings.Instance.GetBoolValue(Names.SpecialEffects));
        Assert.False(FxSettingsManager.SpecialEffects);
        Assert.Null(tick.SpriteRenderer.sprite);
        SettingsPanel.Instance.Hide();
        // Set while the panel is hidden: FxSettingsManager follows at once, but the tick only
        // shows the enabled icon again once the panel is shown.
        Settings.Instance.SetValue(Names.SpecialEffects, true);
        Assert.True(FxSettingsManager.SpecialEffects);
        SettingsPanel.Instance.ShowHide();
        Assert.Equal(tick.enabledIcon, tick.SpriteRenderer.sprite);
    }

    [Theory]
    [InlineData(512, 1920, true, 1)]
    [InlineData(2048, 1200, false, 1)]
    [InlineData(2048, 1920, false, 0)]
    public void LowMemoryOrASmallScreenHalvesTextures(int memory, int width, bool lowMemory, int textureLimit)
    {
        // The callback sets SystemInfo and Screen before the app starts. At 512 MB the device
        // counts as low memory, so the texture limit is 1 and effects are off. At 2048 MB and
        // width 1200 memory is not low, but the limit is still 1. At 2048 MB and width 1920 full
        // textures are kept.
        Host.Start(true, () => { SystemInfo.systemMemorySize = memory; Screen.width = width; });
        Assert.Equal(lowMemory, GameManager.Instance.LowMemory);
        // Special effects default to on exactly when memory is not low.
        Assert.Equal(!lowMemory, Settings.Instance.GetBoolValue(Names.SpecialEffects));
        Assert.Equal(textureLimit, QualitySettings.masterTextureLimit);
    }

    [Theory]
    [InlineData(false, typeof(MouseInput))]
    [InlineData(true, typeof(MobileInput))]
    public void InputSourceFollowsTouchSupport(bool touch, System.Type source)
    {
        Host.Start(true, () => Input.touchSupported = touch);
        Assert.IsType(source, GameManager.Instance.GetComponent<InputSource>());
    }

    [Fact]
    public void RotationLockKeepsTheLastLandscapeSide()
    {
        Play.Launch();
        // The app starts locked to LandscapeLeft.
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Input.deviceOrientation = DeviceOrientation.LandscapeRight;
        Engine.Step();
        // With auto-rotation off, CheckAutoRotation locks to the side the device turned to. With
        // it on, the orientation becomes AutoRotation.
        GameManager.Instance.CheckAutoRotation();
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
        Settings.Instance.SetValue(Names.AutoRotation, true);
        GameManager.Instance.CheckAutoRotation();
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
    }

    [Fact]
    public void ChordsComeFromTheResourcesXml()
    {
        Play.Launch();
        Chord c = GameManager.Instance.ChordsManager.Chords.First(chord => chord.Name == "C");
        // The frets come out exactly as listed for chord C, including the -1.
        Assert.Equal(new[] { -1, 3, 2, 0, 1, 0 }, c.Frets);
    }

    [Fact]
    public void LoadingAPlayModeShowsTheLoadingScreenUntilTheInterstitialHasClosed()
    {
        Play.Launch();
        // Starts the drums so the test can see LoadScene stop them.
        GameManager.Instance.GuitarAudioManager.DrumSoundClick(true);
        GameObject canvas = Object.FindObjectOfType<LoadingScreenController>().transform.Find("Canvas").gameObject;
        int interstitials = AdsManager.Instance.InterstitialsShown;

        // Before any frame runs, LoadScene already shows the canvas, hides the banner and stops
        // the drum source (index 1). It also plays a second clip on the effects source (index 0),
        // stores the mode as LastOpenMode and logs a SceneLoaded event.
        GameManager.Instance.LoadScene(GameManager.Scenes.SoloModeScene);
        Assert.True(canvas.activeSelf);
        Assert.False(AdsManager.Instance.BannerShown);
        Assert.False(Play.Sounds()[1].isPlaying);
        Assert.Equal(2, Play.Sounds()[0].played.Count);
        Assert.Equal("SoloModeScene", Settings.Instance.GetStringValue(Names.LastOpenMode));
        Assert.Equal("SoloModeScene", Analytics.events.Last().Value["SceneLoaded"]);
        // One step later the scene is active, exactly one more interstitial has been shown, the
        // canvas is hidden and the banner is back.
        Engine.Step();
        Assert.Equal("SoloModeScene", SceneManager.GetActiveScene().name);
        Assert.Equal(interstitials + 1, AdsManager.Instance.InterstitialsShown);
        Assert.False(canvas.activeSelf);
        Assert.True(AdsManager.Instance.BannerShown);

        int events = Analytics.events.Count;
        // Loading the scene that is already active logs no new event.
        GameManager.Instance.LoadScene(GameManager.Scenes.SoloModeScene);
        Assert.Equal(events, Analytics.events.Count);

        // MoreAppsScene hides the banner and does not overwrite LastOpenMode, which stays
        // SoloModeScene.
        GameManager.Instance.LoadScene(GameManager.Scenes.MoreAppsScene);
        Engine.Step();
        Assert.False(AdsManager.Instance.BannerShown);
        Assert.Equal("SoloModeScene", Settings.Instance.GetStringValue(Names.LastOpenMode));
    }

    [Fact]
    public void AnUnknownLastModeOpensChordMode()
    {
        Play.Launch(GameManager.Scenes.MoreAppsScene);
        Settings.Instance.SetValue(Names.LastOpenMode, "Elsewhere");
        // A LastOpenMode that names no known scene falls back to ChordModeScene.
        GameManager.Instance.LoadLastOpenModeScene();
        Engine.Step();
        Assert.Equal("ChordModeScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DemoSceneOpensWithoutAnInterstitialAndKnowsWhereToReturn()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        int interstitials = AdsManager.Instance.InterstitialsShown;
        // The demo scene records the scene it came from as baseSceneName in the GuitarGame
        // GameManager. It starts with isBackToBaseScene false and shows no interstitial.
        GameManager.Instance.LoadDemoScene();
        Engine.Step();
        Assert.Equal("DemoGuitarSplash", SceneManager.GetActiveScene().name);
        Assert.Equal("SoloModeScene", Torvotor.GuitarGame.GameManager.Instance.baseSceneName);
        Assert.False(DemoSplashController.isBackToBaseScene);
        Assert.Equal(interstitials, AdsManager.Instance.InterstitialsShown);
    }
}
