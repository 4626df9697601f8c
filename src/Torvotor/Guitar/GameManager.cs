/*
 * Keeps one persistent game object that owns app-wide services: settings stored in PlayerPrefs,
 * the payment controller, chord data, the strumming model, input and audio. The first read of
 * Instance builds it from a Resources prefab, and its Awake runs the init steps once, since later
 * copies destroy themselves. Scene changes go through LoadScene, which can show a loading screen
 * and records the last mode. When Unity reports the scene loaded, a full-screen ad may run before
 * the loading screen hides and the banner is shown or hidden. Screen orientation follows the
 * AutoRotation setting or the last landscape side seen.
 */
using Torvotor.GuitarGame;
using Torvotor.TorvotorGUI;
using Torvotor.Payment;
using Torvotor.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using GleyPlugins.Torvotor;
using TouchScript.InputSources;

namespace Torvotor.Guitar
{
    public class GameManager : MonoBehaviour, INoAdsPayments
    {
        public enum Scenes { SoloModeScene, ChordModeScene, MoreAppsScene, SplashScreenScene, CreditsScene };

        private const string PREFAB_PATH = "GameManager";
        private const string PREFAB_LOADING_SCREEN_PATH = "LoadingFullScreen";
        public const string VERSION_STRING = "5";

        /// <summary>
        /// Set by OnDestroy so Instance does not build a new copy while the app shuts down; Awake
        /// clears it again.
        /// </summary>
        static bool isApplicationQuit = false;
        /// <summary>
        /// Starts as the splash scene, so the first LoadScene call for a mode scene gets past the
        /// same-scene check.
        /// </summary>
        Scenes currentScene = Scenes.SplashScreenScene;

        private Payment paymentController;

        private GUISceneManager guiInstance;
        private GuitarAudioManager guitarAudioManager;
        private Settings settings;
        private StrummingModel strummingModel;

        private static GameManager instance;
        private ChordsManager chordsManager;
        private LoadingScreenController loadingScreen;

        private Transform specialEffectsContainer;
        public void OnDestroy()
        {
            isApplicationQuit = true;
        }

        public static GameManager Instance
        {
            get
            {
                // Unity's null check also treats a destroyed instance as null, so a fresh copy is
                // loaded unless quitting; the new object's Awake runs inside Instantiate and
                // already stores itself in instance.
                if (instance == null && !isApplicationQuit)
                {
                    instance = Instantiate(Resources.Load<GameManager>(PREFAB_PATH));
                    if (instance == null)
                    {
                        Debug.LogError("GameManager prefab not found in resources path: " + PREFAB_PATH);
                    }
                }
                return instance;
            }
        }

        public GUISceneManager GuiInstance
        {
            get
            {
                // Looked up lazily and cached; a destroyed reference counts as missing, so the
                // next read searches the current scene again.
                if (!guiInstance)
                {
                    guiInstance = FindObjectOfType<GUISceneManager>();
                    if (!guiInstance)
                    {
                        Debug.LogError("GUISceneManager not found in scene");
                    }
                }
                return guiInstance;
            }
        }

        public GuitarAudioManager GuitarAudioManager
        {
            get
            {
                if (!guitarAudioManager)
                {
                    // Created on first access on this persistent object, so the audio manager
                    // lives as long as the GameManager.
                    guitarAudioManager = gameObject.AddComponent<GuitarAudioManager>();

                }
                return guitarAudioManager;
            }
        }

        public Scenes CurrentScene
        {
            get
            {
                return currentScene;
            }
        }

        public Settings Settings
        {
            get { return settings; }
        }

        public ChordsManager ChordsManager
        {
            get { return chordsManager; }
        }

        public StrummingModel StrummingModel
        {
            get { return strummingModel; }
        }

        public Payment PaymentController
        {
            get
            {
                return paymentController;
            }
        }

        public Transform SpecialEffectsContainer
        {
            get
            {
                if (specialEffectsContainer == null)
                {
                    // Reuses an object named SpecialEffectsContainer from the scene, or creates an
                    // empty one when none exists; the cached transform counts as null once its
                    // object is destroyed.
                    if (GameObject.Find("SpecialEffectsContainer"))
                    {
                        specialEffectsContainer = GameObject.Find("SpecialEffectsContainer").transform;
                    }
                    else
                    {
                        specialEffectsContainer = new GameObject("SpecialEffectsContainer").transform;
                    }
                }
                return specialEffectsContainer;
            }
        }

        private LoadingScreenController LoadingScreen
        {
            get
            {
                if (loadingScreen == null)
                {
                    // Prefers a loading screen already in the scene and only falls back to the
                    // LoadingFullScreen prefab.
                    loadingScreen = FindObjectOfType<LoadingScreenController>();
                    if (loadingScreen == null)
                    {
                        loadingScreen = Instantiate(Resources.Load<LoadingScreenController>(PREFAB_LOADING_SCREEN_PATH));
                    }
                }
                return loadingScreen;
            }
        }
        #region MonoBehaviourFunctions
        private void Awake()
        {
            // Cleared here because OnDestroy of an earlier object may have set it.
            isApplicationQuit = false;

            // A second copy destroys itself and skips the init steps.
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            else
            {
                instance = this;
                // Survives scene loads, so the services built below stay alive across scenes.
                DontDestroyOnLoad(gameObject);
            }

            // Order matters: CheckAutoRotation at the end reads Settings, so InitSettings must run
            // before it, and InitInput adds its input component to this object.
            InitPerformancesSettings();
            InitSettings();
            paymentController = new Payment(GetComponent<Torvotor.Payment.PurchasingManager>());
            InitManagers();
            InitGuitar();
            DeviceChange.OnOrientationChange += DeviceChange_OnOrientationChange;
            AdsManager.Instance.InterstitialClosed += OnInterstitialAdClosed;
            // Seeds the last orientation from the current screen; any value other than
            // LandscapeLeft is treated as LandscapeRight.
            if (Screen.orientation == ScreenOrientation.LandscapeLeft)
            {
                lastOrientation = DeviceOrientation.LandscapeLeft;
            }
            else
            {
                lastOrientation = DeviceOrientation.LandscapeRight;
            }
            CheckAutoRotation();
        }

        private void OnEnable()
        {
            SceneManager.sceneLoaded += OnLevelFinishedLoading;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnLevelFinishedLoading;
            guiInstance = null;
        }

        #endregion

        #region Privates
        bool lowMemory = false;
        DeviceOrientation lastOrientation;
        public bool LowMemory
        {
            get
            {
                return lowMemory;
            }
        }

        private void InitPerformancesSettings()
        {

            // Devices reporting under 700 MB of system memory count as low-memory.
            if (SystemInfo.systemMemorySize < 700)
            {
                lowMemory = true;
            }

            // A masterTextureLimit of 1 drops the top mip level, halving texture size; e.g. a main
            // camera 1080 pixels wide gets 1, while one 1920 wide on a 2048 MB device gets 0.
            if (Camera.main.pixelWidth <= 1200 || lowMemory)
            {
                QualitySettings.masterTextureLimit = 1;
            }
            else
            {
                QualitySettings.masterTextureLimit = 0;
            }
        }

        private void InitManagers()
        {
            strummingModel = new StrummingModel();
        }

        private void InitInput()
        {
            // Adds exactly one TouchScript input source, mouse when the device has no touch and
            // touch otherwise; the platform-disabling flags are turned off so the chosen source
            // stays active.
            if (!Input.touchSupported)
            {
                MouseInput mouse = gameObject.AddComponent<MouseInput>();
                mouse.DisableOnMobilePlatforms = false;
                mouse.enabled = true;
            }
            else
            {
                MobileInput touch = gameObject.AddComponent<MobileInput>();
                touch.DisableOnNonTouchPlatforms = false;
                touch.enabled = true;
            }
        }

        private void InitGuitar()
        {
            InitInput();
            InitChords();
        }

        private void InitChords()
        {
            chordsManager = new ChordsManager();
            chordsManager.LoadChordsFromXml();
        }

        private void InitSettings()
        {
            // Falls back to fresh defaults when nothing is stored under the Settings key.
            settings = SerializationExtensions.LoadFromPlayerPrefs<Settings>("Settings");
            if (settings == null)
            {
                settings = new Settings();
            }

            // Counts launches: a stored LaunchCounter of 4 becomes 5 and is saved at once.
            settings.SetValue(Settings.SettingsValuesNames.LaunchCounter, settings.GetIntValue(Settings.SettingsValuesNames.LaunchCounter) + 1);
            SaveSettings();

            // From here on, every settings change is written straight to PlayerPrefs.
            Settings.OnSettingsChange += SaveSettings;

            FxSettingsManager.Init();
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Starts the demo guitar scene without showing scene loading.
        /// </summary>
        public void LoadDemoScene()
        {
            AdsManager.Instance.HideBanner();
            // Records the current scene name on the demo side and clears the flag before the demo
            // splash loads; currentScene is left unchanged.
            Torvotor.GuitarGame.GameManager.Instance.baseSceneName = currentScene.ToString();
            DemoSplashController.isBackToBaseScene = false;

            SceneManager.LoadScene("DemoGuitarSplash");
            GuitarAudioManager.StopAllSounds();
        }

        /// <summary>
        /// Loads scene if scene is not the same as current one being loaded.
        /// ShowLoadingScreen is used for loading screen that is showed while changing scene.
        /// </summary>
        public void LoadScene(Scenes scene, bool showLoadingScreen = true)
        {
            // Asking for the scene already recorded does nothing, not even the analytics event.
            if (scene == currentScene) return;

            // Sounds stop and a jingle plays only with the loading screen; without it the scene
            // just switches.
            if (showLoadingScreen)
            {
                GuitarAudioManager.StopAllSounds();
                AdsManager.Instance.HideBanner();
                LoadingScreen.Show();
                this.GuitarAudioManager.PlayRandomJingle();
            }

            switch (scene)
            {
                case Scenes.SoloModeScene:
                    // Mode scenes save their name as LastOpenMode so LoadLastOpenModeScene can
                    // reopen them.
                    this.Settings.SetValue(Settings.SettingsValuesNames.LastOpenMode, "SoloModeScene");
                    SaveSettings();
                    SceneManager.LoadScene("SoloModeScene");
                    currentScene = Scenes.SoloModeScene;
                    break;
                case Scenes.ChordModeScene:
                    this.Settings.SetValue(Settings.SettingsValuesNames.LastOpenMode, "ChordModeScene");
                    SaveSettings();
                    SceneManager.LoadScene("ChordModeScene");
                    currentScene = Scenes.ChordModeScene;
                    break;
                case Scenes.MoreAppsScene:
                    SceneManager.LoadScene("MoreAppsScene");
                    currentScene = Scenes.MoreAppsScene;
                    break;
                case Scenes.CreditsScene:
                    SceneManager.LoadScene("CreditsScene");
                    currentScene = Scenes.CreditsScene;
                    break;
                // Any other value, such as SplashScreenScene, loads nothing and leaves
                // currentScene as it was, but the event below is still sent.
                default:
                    break;
            }
            // Sends a gameStart event whose SceneLoaded parameter is the scene name after the
            // switch.
            string customEvent = "gameStart";
            Dictionary<string, object> sendParameter = new Dictionary<string, object>();
            sendParameter.Add("SceneLoaded", currentScene.ToString());
            Analytics.CustomEvent(customEvent, sendParameter);
        }

        /// <summary>
        /// Loads the last opened mode scene.
        /// </summary>
        public void LoadLastOpenModeScene(bool showLoadingScreen = true)
        {
            switch (this.Settings.GetStringValue(Settings.SettingsValuesNames.LastOpenMode))
            {
                case "SoloModeScene":
                    LoadScene(Scenes.SoloModeScene, showLoadingScreen);
                    break;
                case "ChordModeScene":
                    LoadScene(Scenes.ChordModeScene, showLoadingScreen);
                    break;
                // An empty or unknown stored value falls back to chord mode.
                default:
                    LoadScene(Scenes.ChordModeScene, showLoadingScreen);
                    break;
            }
        }
        #endregion
        #region events
        private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
        {
            // Outside the demo scenes a full-screen ad may run first, and HideLoadingScreen is
            // handed over as the callback to run afterwards.
            if (scene.name != "DemoGuitar" && scene.name != "DemoGuitarSplash")
            {
                AdsManager.Instance.TryShowFullScreenAd(HideLoadingScreen, false);
            }
            else
            {
                HideLoadingScreen();
            }
        }

        private void HideLoadingScreen()
        {
            LoadingScreen.Hide();

            // Compares the active scene name with the enum names, which match the names LoadScene
            // passes to Unity; only the two play modes get a banner.
            if (SceneManager.GetActiveScene().name == Scenes.ChordModeScene.ToString() ||
                SceneManager.GetActiveScene().name == Scenes.SoloModeScene.ToString())
            {
                AdsManager.Instance.ShowBanner();
            }
            else
            {
                AdsManager.Instance.HideBanner();
            }

        }

        private void DeviceChange_OnOrientationChange(DeviceOrientation obj)
        {
            lastOrientation = obj;
        }

        public void CheckAutoRotation()
        {
            // With auto-rotation off, the screen is locked to the landscape side last reported by
            // DeviceChange or seeded in Awake.
            if (Instance.Settings.GetBoolValue(Settings.SettingsValuesNames.AutoRotation))
            {
                Screen.orientation = ScreenOrientation.AutoRotation;
            }
            else
            {
                if (lastOrientation == DeviceOrientation.LandscapeLeft)
                {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
                else
                {
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                }
            }
        }
        #endregion

        #region Settings
        public void SaveSettings()
        {
            // Uses the same Settings key that InitSettings reads.
            settings.SaveToPlayerPrefs("Settings");
        }
        #endregion

        #region Withdrawal ad
        public void OpenURL(string url)
        {
            Application.OpenURL(url);
        }
        #endregion

        #region Events
        void OnInterstitialAdClosed()
        {
            // Each closed interstitial gives the rate-us popup a chance to appear.
            RateUsManager.CheckShowPopUp();
        }
        #endregion
        public void StartNoAdsPayment(UnityAction<bool> NoAdsBuyResult)
        {
            // The callback receives false as soon as the purchase is started, before any result
            // comes from the payment code.
            PaymentController.Buy(Payment.PaymentItem.AdsFree);
            NoAdsBuyResult(false);
        }
    }
}
