// The host: plays Unity's part. It registers what the game's prefab and scene files would hold
// (objects, names, children, components, inspector values, blank sprites and sounds) and starts
// the app as the splash scene does. No game behaviour lives here.
using System;
using Torvotor.Guitar;
using Torvotor.Guitar.GUI;
using Torvotor.Guitar.SoloMode;
using Torvotor.GuitarGame;
using Torvotor.Payment;
using Torvotor.TorvotorGUI;
using Torvotor.Utils;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using GameManager = Torvotor.Guitar.GameManager;

public static class Host
{
    /// <summary>
    /// Half of the solo background's width; the solo guitar's strings run from minus this to plus
    /// this, so the guitar is centred on the origin and exactly as wide as the background.
    /// </summary>
    const float SoloBackgroundHalfWidth = SoloModeCamera.backgroundWidth / 2;

    /// <summary>Starts a new run of the app on a landscape phone (which a test may change before
    /// the app starts): Unity's part, then the splash scene's start.</summary>
    public static void Start(bool clearPlayerPrefs = false, Action device = null)
    {
        // Runs before anything else in a run, so every value set below lands on a freshly reset
        // engine; it is given the assembly that holds GameManager.
        Engine.Reset(typeof(GameManager).Assembly);
        // Without the flag, saved PlayerPrefs carry over from an earlier Start, so a test can run
        // the app twice and see values kept from the first run.
        if (clearPlayerPrefs) PlayerPrefs.DeleteAll();
        // The defaults describe a 1920 by 1080 landscape phone at 320 dpi with touch input and
        // 2048 of memory; they come before device so the callback can replace any of them.
        Screen.width = 1920;
        Screen.height = 1080;
        Screen.dpi = 320;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Input.touchSupported = true;
        Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
        SystemInfo.systemMemorySize = 2048;
        SystemInfo.deviceModel = "Phone";
        Application.identifier = "com.example.guitar";
        // The device callback runs after the defaults and before any asset, prefab or scene
        // exists, so everything the app builds sees its changes.
        if (device != null) device();
        // Assets, prefabs and scenes must all be registered before the first scene loads, because
        // scene builders and game code load them by name.
        RegisterAssets();
        RegisterPrefabs();
        RegisterScenes();
        // The splash scene's builder makes only a camera.
        Engine.LoadScene("SplashScreenScene");
        // This plays the splash scene's start, so control then passes to GameManager's choice of
        // scene.
        GameManager.Instance.LoadLastOpenModeScene();
    }

    /// <summary>
    /// Each object starts at z 0 under parent, or as a root when parent is null, with components
    /// added in the order given; callers that need depth set localPosition again afterwards.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, 0);
        foreach (Type type in components) g.AddComponent(type);
        return g;
    }

    /// <summary>
    /// Every button gets a 0.8 by 0.8 collider, a SpriteRenderer and a PressGesture before T is
    /// added, and its click action is set only after T exists; the action defaults to None.
    /// </summary>
    static T Button<T>(string name, Transform parent, float x, float y, GUIModel.GuiActions action = GUIModel.GuiActions.None) where T : UIBaseButton
    {
        GameObject g = Make(name, parent, x, y, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(PressGesture));
        g.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        T button = g.AddComponent<T>();
        button.buttonClickAction = action;
        return button;
    }

    /// <summary>
    /// The MainCamera tag is what Camera.main finds, which ExitPopUp uses to attach itself.
    /// </summary>
    static GameObject Camera(float x = 0)
    {
        GameObject g = Make("Main Camera", null, x, 0, typeof(Camera));
        g.tag = "MainCamera";
        // At z -100 the camera sits in front of everything built here: the loading screen at -95,
        // the GUI roots at -50 and the guitar at 0.
        g.transform.localPosition = new Vector3(x, 0, -100);
        return g;
    }

    /// <summary>
    /// These paths are the ones GuitarAudioManager and AudioManager load: three jingles, the drum
    /// loop, and 6 strings by 25 frets (150 clips, frets 0 to 24) for the LIGHT package, enough for
    /// a fretsCount of up to 25.
    /// </summary>
    static void RegisterAssets()
    {
        Resources.Register("GuitarMixer", new AudioMixer());
        Resources.Register("Sounds/DrumLoop", new AudioClip("DrumLoop"));
        for (int i = 0; i < 3; i++) Resources.Register("Sounds/Jingle" + i, new AudioClip("Jingle" + i));
        for (int s = 0; s < 6; s++)
            for (int f = 0; f < 25; f++)
                Resources.Register("Sounds/LIGHT/" + s + "_" + f, new AudioClip("LIGHT " + s + "_" + f));
    }

    static void RegisterPrefabs()
    {
        // GameManager, purchasing, escape handling and device change all share the one object this
        // prefab makes.
        Engine.RegisterPrefab("GameManager", () => Make("GameManager", null, 0, 0,
            typeof(GameManager), typeof(PurchasingManager), typeof(UIEscapeAction), typeof(DeviceChange)));
        Engine.RegisterPrefab("LoadingFullScreen", () =>
        {
            GameObject g = Make("LoadingFullScreen", null, 0, 0, typeof(LoadingScreenController), typeof(BoxCollider2D));
            // At z -95 the loading screen lies between the camera and the GUI, and its 1000 by
            // 1000 collider takes every touch while it is shown.
            g.transform.localPosition = new Vector3(0, 0, -95);
            g.GetComponent<BoxCollider2D>().size = new Vector2(1000, 1000);
            // Program reads whether this Canvas child is active to tell if the loading screen is
            // shown.
            Make("Canvas", g.transform, 0, 0);
            return g;
        });
        // The button names are what a popup's ButtonTextClick switches on; ExitPopUp acts only on
        // "Yes" and "No".
        Engine.RegisterPrefab("ExitPopUp", () => PopUp<ExitPopUp>("ExitPopUp", "Yes", "No"));
        Engine.RegisterPrefab("RateUsPopUp", () => PopUp<RateUsPopUp>("RateUsPopUp", "RateUsYes", "RateUsDont", "RateUsNo"));
        Engine.RegisterPrefab("InfoPopUp", () => PopUp<InfoPopup>("InfoPopUp", "Yes", "No"));
        Engine.RegisterPrefab(MoreAppsGUIManager.AndroidPath, () =>
        {
            GameObject g = Make(MoreAppsGUIManager.AndroidPath, null, 0, 0);
            string[] buttons = { "UIBackButton", "dino", "best_metronome", "piano_lessons_hits", "electric_guitar", "classic_guitar_pro", "lion", "rock_challenge" };
            // Eight buttons two units apart: x runs -7, -5, and so on up to 7.
            for (int i = 0; i < buttons.Length; i++) Button<UIButtonClick>(buttons[i], g.transform, -7 + 2 * i, 0);
            return g;
        });
        // Guitar() loads this prefab through Resources.Load by the same name and hands it to the
        // guitar.
        Engine.RegisterPrefab("StringEffect", () => Make("StringEffect", null, 0, 0, typeof(SpriteRenderer), typeof(StringEffect)));
    }

    static GameObject PopUp<T>(string name, params string[] buttons) where T : Component
    {
        GameObject g = Make(name, null, 0, 0, typeof(T));
        // Buttons are laid out two units apart from x -2, so three buttons sit at -2, 0 and 2.
        for (int i = 0; i < buttons.Length; i++) Button<UIButtonTextClick>(buttons[i], g.transform, -2 + 2 * i, 0);
        return g;
    }

    static void RegisterScenes()
    {
        // Scene names must match the names that Engine.LoadScene and GameManager ask for.
        Engine.RegisterScene("SplashScreenScene", () => Camera());
        Engine.RegisterScene("SoloModeScene", BuildSoloModeScene);
        Engine.RegisterScene("ChordModeScene", BuildChordModeScene);
        Engine.RegisterScene("MoreAppsScene", () =>
        {
            Camera();
            Make("MoreAppsGUIManager", null, 0, 0, typeof(MoreAppsGUIManager));
        });
        Engine.RegisterScene("CreditsScene", () => Camera());
        Engine.RegisterScene("DemoGuitarSplash", () =>
        {
            Camera();
            Make("DemoSplash", null, 0, 0, typeof(DemoSplashController));
        });
    }

    /// <summary>The guitar: its strings from startX to endX, the three bass ones striped, under a
    /// collider that takes touches on them.</summary>
    static GuitarModel Guitar(float startX, float endX)
    {
        GuitarModel guitar = Make("Guitar", null, 0, 0, typeof(GuitarModel), typeof(BoxCollider2D),
            typeof(PressGesture), typeof(PanGesture), typeof(LongPressGesture), typeof(ReleaseGesture)).GetComponent<GuitarModel>();
        // The guitar sits at the origin, so its collider is centred there: endX - startX wide and
        // 6 high, covering strings at y 2.5 down to -2.5; both callers pass bounds symmetric about
        // zero.
        guitar.GetComponent<BoxCollider2D>().size = new Vector2(endX - startX, 6);
        guitar.stringEffect = Resources.Load<StringEffect>("StringEffect");
        for (int i = 0; i < 6; i++)
        {
            GuitarString s = Make("String" + i, guitar.transform, 0, 0, typeof(LineRenderer), typeof(GuitarString)).GetComponent<GuitarString>();
            // String i lies at y 2.5 - i, so strings 0 to 5 sit one unit apart at 2.5, 1.5, 0.5,
            // -0.5, -1.5 and -2.5, and strings 3, 4 and 5 are striped.
            s.startPosition = new Vector3(startX, 2.5f - i);
            s.endPosition = new Vector3(endX, 2.5f - i);
            s.hasStripes = i >= 3;
        }
        Make("FretsInfoNumbers", guitar.transform, 0, 0);
        return guitar;
    }

    static void Metronome(Transform parent)
    {
        GameObject root = Make("Metronome", parent, 0, 0, typeof(Metronome), typeof(MetronomeManagerScript));
        // The tick sound is a blank clip named Tick, set here as the inspector would.
        Make("MetronomGUI", root.transform, 0, 0, typeof(MetronomGUIController)).GetComponent<MetronomGUIController>().tickClip = new AudioClip("Tick");
        // The CloseClick component marks this button; MetronomGUIController.CloseClick ignores
        // buttons without it.
        Button<UIButtonClick>("Close", root.transform, 3, -1).gameObject.AddComponent<CloseClick>();
        string[] arrows = { "TempoUp", "TempoDown" };
        for (int i = 0; i < 2; i++)
        {
            GameObject arrow = Make(arrows[i], root.transform, 4 + i, -1, typeof(BoxCollider2D), typeof(LongPressGesture), typeof(ReleaseGesture), typeof(DoubleTap_LongPressScript));
            arrow.GetComponent<DoubleTap_LongPressScript>().type = MetronomGUIController.SliderValuesTypes.Tempo;
            // The cast depends on the array order matching the enum: index 0, TempoUp, becomes Up,
            // and index 1, TempoDown, becomes Down.
            arrow.GetComponent<DoubleTap_LongPressScript>().direction = (MetronomGUIController.Directions)i;
        }
        // MetOFF carries long press, release and pan gestures, the three inputs
        // MetronomGUIController handles for it: a long press grabs it, a pan changes the tempo and
        // a release either drops it or toggles play.
        Make("MetOFF", root.transform, 6, -1, typeof(BoxCollider2D), typeof(LongPressGesture), typeof(ReleaseGesture), typeof(SimplePanGesture), typeof(MetOFF_LongPressScript));
    }

    static void BuildSoloModeScene()
    {
        Camera().AddComponent<SoloModeCamera>();
        GuitarModel guitar = Guitar(-SoloBackgroundHalfWidth, SoloBackgroundHalfWidth);
        // Fret wires of a 79.2-unit scale from a nut one unit inside the background's left edge.
        guitar.FretsScreenPositionsX = new float[24];
        // Fret k lies 79.2 * (1 - 2^(-k/12)) from the nut; for example fret 12 lands at -half + 1
        // + 39.6 and fret 24 at -half + 1 + 59.4, halfway and three quarters along the scale.
        for (int k = 1; k <= 24; k++) guitar.FretsScreenPositionsX[k - 1] = -SoloBackgroundHalfWidth + 1 + 79.2f * (1 - (float)Math.Pow(2, -k / 12.0));
        guitar.soloModeNormalUIHeight = 2;
        guitar.soloModeSmallGuitarHeight = 1;
        Make("BassStripes", null, 0, 0, typeof(SoloModeBassStripes));

        GameObject gui = Make("SoloModeGUI", null, 0, 0, typeof(SoloModeGUIManager));
        // The GUI root at z -50 stands between the camera at -100 and the guitar at 0.
        gui.transform.localPosition = new Vector3(0, 0, -50);
        gui.GetComponent<SoloModeGUIManager>().PromoLink = MoreAppsGUIManager.LINK_ELECTRIC_GUITAR;
        Transform normal = Make("SoloModeNormalUI", gui.transform, 0, 0).transform;
        Make("SoloModeFullScreenUI", gui.transform, 0, 0, typeof(ScaleToCamera));
        // The small guitar hangs under the normal UI, so it shows and hides with that panel.
        GameObject small = Make("SmallGuitar", normal, 0, 4, typeof(BoxCollider2D), typeof(PressGesture), typeof(PanGesture), typeof(SoloModeSmallGuitarPanel));
        // The small guitar is the background scaled down to soloModeSmallGuitarHeight.
        small.GetComponent<BoxCollider2D>().size = new Vector2(SoloModeCamera.backgroundWidth / SoloModeCamera.backgroundHeight, 1);
        Make("Shade", small.transform, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = new Sprite(Vector2.one);
        PlayDrumSoloMode drums = Button<PlayDrumSoloMode>("PlayDrums", normal, -5, 4);
        Make("Off", drums.transform, 0, 0);
        // The effect child starts inactive, while the Off child starts active.
        Make("NutkiSmallFX", drums.transform, 0, 0).SetActive(false);
        PromoButton promo = Button<PromoButton>("UIPromoButton", gui.transform, -7, 4, GUIModel.GuiActions.Promo);
        // The promo button's collider and sprite are both widened to 1.5 by 0.8 so they match each
        // other; it hangs on the GUI root and not on the normal UI.
        promo.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 0.8f);
        promo.GetComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(1.5f, 0.8f));
        MoveCameraButton[] arrows =
        {
            Button<MoveCameraButton>("JumpLeft", normal, -7, 3), Button<MoveCameraButton>("ArrowLeft", normal, -6, 3),
            Button<MoveCameraButton>("ArrowRight", normal, 6, 3), Button<MoveCameraButton>("JumpRight", normal, 7, 3)
        };
        // By index: 0 JumpLeft is a big jump left, 1 ArrowLeft a single step left, 2 ArrowRight a
        // single step right and 3 JumpRight a big jump right, so the array order must stay as
        // written.
        for (int i = 0; i < 4; i++)
        {
            arrows[i].cameraMovesType = i == 0 || i == 3 ? SoloModeCamera.CameraMovesTypes.BigJump : SoloModeCamera.CameraMovesTypes.SingleStep;
            arrows[i].cameraMoveDirection = i < 2 ? SoloModeCamera.CameraMoveDirection.Left : SoloModeCamera.CameraMoveDirection.Right;
        }
        // Each mode's ChangePlayMode button points at the other mode's scene; the chord scene's
        // points back here.
        Button<PlayModeButton>("ChangePlayMode", normal, -7, 2, GUIModel.GuiActions.ChangePlayMode).sceneToLoad = GameManager.Scenes.ChordModeScene;
        Button<UIButtonSceneManagerClick>("ShowHideFretNumbers", normal, -6, 2, GUIModel.GuiActions.ShowHideFretNumbers);
        Button<UIButtonAdsFree>("AdsFree", normal, -3, 2);
        Make("AdsInfo", normal, 0, 2, typeof(HideOnDisableAds));
        Button<ChangeSoloModeGUIStateButton>("ChangeUIMode", gui.transform, -5, 2, GUIModel.GuiActions.ChangeUIMode);

        Transform menu = Make("DownMenuButtons", gui.transform, 0, 0).transform;
        // The menu button gets the menu's transform, and the five buttons below are its children.
        Button<UIDownMenuButton>("MenuButton", gui.transform, -4, 2).menu = menu;
        Button<UIButtonSceneManagerClick>("MoreApps", menu, -7, 1, GUIModel.GuiActions.MoreApps);
        Button<UIButtonSceneManagerClick>("AboutUs", menu, -6, 1, GUIModel.GuiActions.AboutUs);
        Button<UIButtonSceneManagerClick>("Settings", menu, -5, 1, GUIModel.GuiActions.Settings);
        Button<UIButtonSceneManagerClick>("Survey", menu, -4, 1, GUIModel.GuiActions.Survey);
        Button<UIButtonSceneManagerClick>("AutoRotation", menu, -3, 1, GUIModel.GuiActions.AutoRotation);

        Transform settings = Make("SettingsPanel", gui.transform, 0, 0, typeof(SettingsPanel)).transform;
        // Only the metronome tick carries a click action; the special-effects tick keeps None.
        UIButtonSettingsTick tick = Button<UIButtonSettingsTick>("MetronomeTick", settings, -7, 0, GUIModel.GuiActions.Metronome);
        tick.settingsValueName = Settings.SettingsValuesNames.Metronome;
        tick.enabledIcon = new Sprite(Vector2.one);
        tick = Button<UIButtonSettingsTick>("SpecialEffectsTick", settings, -6, 0);
        tick.settingsValueName = Settings.SettingsValuesNames.SpecialEffects;
        tick.enabledIcon = new Sprite(Vector2.one);
        // Each volume slider is named after its setting, e.g. "MasterVolume", and carries an Info
        // text child.
        foreach (var volume in new[] { Settings.SettingsValuesNames.MasterVolume, Settings.SettingsValuesNames.GuitarVolume })
        {
            GameObject slider = Make(volume.ToString(), settings, 0, 0, typeof(Slider));
            // The -20 to 10 range is in dB, the same unit GuitarAudioManager.SetVolume writes to
            // the mixer.
            slider.GetComponent<Slider>().minValue = -20;
            slider.GetComponent<Slider>().maxValue = 10;
            Make("Info", slider.transform, 0, 0, typeof(Text));
            // SliderSettings is added only after the range and the Info child exist.
            SliderSettings sliderSettings = slider.AddComponent<SliderSettings>();
            sliderSettings.settingsValueName = volume;
            sliderSettings.valueUnit = "dB";
        }
        Metronome(gui.transform);
    }

    static void BuildChordModeScene()
    {
        // ChordModeCamera marks the camera so GuitarString lays its strings out for chord mode;
        // the camera also carries the strumming controller.
        Camera().AddComponent<ChordModeCamera>().gameObject.AddComponent<StrummingController>();
        // Chord mode uses a fixed 16-unit guitar from -8 to 8.
        Guitar(-8, 8);
        Make("ChordsModeController", null, 0, 0, typeof(ChordsModeController));
        GameObject gui = Make("ChordModeGUI", null, 0, 0, typeof(ChordModeGUIManager));
        gui.transform.localPosition = new Vector3(0, 0, -50);
        Button<PlayModeButton>("ChangePlayMode", gui.transform, -7, 4, GUIModel.GuiActions.ChangePlayMode).sceneToLoad = GameManager.Scenes.SoloModeScene;
        Transform strums = Make("StrummingMenuButtons", gui.transform, 0, 0).transform;
        Button<UIStrummingMenuButton>("StrummingMenuButton", gui.transform, 7, 4).menu = strums;
        Make("Sprite", strums, 7, 3, typeof(SpriteRenderer));
        foreach (string strum in new[] { "Down", "Up" })
            Button<UIStrummingButton>(strum, strums, strum == "Down" ? 6 : 7, -3).gameObject.AddComponent<ReleaseGesture>();
        Metronome(gui.transform);
    }
}
