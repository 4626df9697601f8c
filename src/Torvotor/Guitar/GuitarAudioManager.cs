/*
 * Plays sound through three AudioSources on one object: effects, a looping drum source and guitar
 * notes. Jingles and the drum loop are static and loaded lazily once, and Awake pushes the saved
 * volumes to the mixer. Guitar clips belong to each instance and are indexed by string and fret,
 * so LoadGuitarSoundsPackage must run before PlayNote.
 */
using Torvotor.Audio;
using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// Plays the app's sounds: jingles, the drum loop and the guitar's notes.
    /// </summary>
    public class GuitarAudioManager : MonoBehaviour
    {
        public enum GuitarSoundsPackage { LIGHT }

        private const string SOUNDS_PATH = "Sounds/";
        private const int JINGLES_COUNT = 3;
        public const int STRINGS_COUNT = 6;

        private static AudioClip[] jingles;
        private static AudioClip drumLoop;
        private AudioClip[,] guitarSounds;

        private AudioSource effectsSource;
        private AudioSource drumSource;
        private AudioSource guitarSource;

        void Awake()
        {
            effectsSource = gameObject.AddComponent<AudioSource>();
            drumSource = gameObject.AddComponent<AudioSource>();
            drumSource.loop = true;
            guitarSource = gameObject.AddComponent<AudioSource>();
            // The saved volumes reach the mixer before anything plays.
            AudioManager.Instance.AudioMixerSetParameter(AudioManager.AudioMixerParameters.MasterVolume, Settings.Instance.GetFloatValue(Settings.SettingsValuesNames.MasterVolume));
            AudioManager.Instance.AudioMixerSetParameter(AudioManager.AudioMixerParameters.GuitarVolume, Settings.Instance.GetFloatValue(Settings.SettingsValuesNames.GuitarVolume));
        }

        public static void LoadSounds()
        {
            // Jingles and the drum loop load in the same pass, so a non-null jingles array means
            // both are loaded.
            if (jingles != null)
            {
                return;
            }
            jingles = new AudioClip[JINGLES_COUNT];
            for (int i = 0; i < JINGLES_COUNT; i++)
            {
                jingles[i] = Resources.Load<AudioClip>(SOUNDS_PATH + "Jingle" + i);
            }
            drumLoop = Resources.Load<AudioClip>(SOUNDS_PATH + "DrumLoop");
        }

        public void LoadGuitarSoundsPackage(GuitarSoundsPackage package)
        {
            int fretsCount = FindObjectOfType<GuitarModel>().fretsCount;
            guitarSounds = new AudioClip[STRINGS_COUNT, fretsCount];
            for (int stringIndex = 0; stringIndex < STRINGS_COUNT; stringIndex++)
            {
                for (int fret = 0; fret < fretsCount; fret++)
                {
                    // A clip's path is built from package, string and fret; for example LIGHT,
                    // string 2, fret 5 gives "Sounds/LIGHT/2_5".
                    guitarSounds[stringIndex, fret] = Resources.Load<AudioClip>(SOUNDS_PATH + package + "/" + stringIndex + "_" + fret);
                }
            }
        }

        public void PlayNote(int stringIndex, int fret)
        {
            guitarSource.PlayOneShot(guitarSounds[stringIndex, fret]);
        }

        public void PlayRandomJingle()
        {
            LoadSounds();
            // The integer Range excludes its maximum, so the picked index is 0, 1 or 2.
            effectsSource.PlayOneShot(jingles[Random.Range(0, JINGLES_COUNT)]);
        }

        public void DrumSoundClick(bool play)
        {
            LoadSounds();
            if (play)
            {
                drumSource.clip = drumLoop;
                drumSource.Play();
            }
            else
            {
                drumSource.Stop();
            }
        }

        public void StopAllSounds()
        {
            effectsSource.Stop();
            // The drum loop stops here too, along with the effects and the guitar.
            drumSource.Stop();
            guitarSource.Stop();
        }

        public static void SetVolume(Settings.SettingsValuesNames settingsValueName, float value)
        {
            Settings.Instance.SetValue(settingsValueName, value);
            // Every name other than MasterVolume goes to the GuitarVolume parameter, while the
            // value is saved under the name passed in.
            AudioManager.Instance.AudioMixerSetParameter(settingsValueName == Settings.SettingsValuesNames.MasterVolume ?
                AudioManager.AudioMixerParameters.MasterVolume : AudioManager.AudioMixerParameters.GuitarVolume, value);
        }
    }
}
