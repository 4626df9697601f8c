/*
 * Wraps the audio mixer loaded from Resources under "GuitarMixer", creating it on the first
 * Instance read. Each enum value is sent to the mixer by its name, so the names must match the
 * mixer's exposed parameters, e.g. "MasterVolume". The getter returns the mixer's success flag and
 * passes the value out.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Torvotor.Audio
{
    /// <summary>
    /// Sets and reads the exposed volumes (in dB) of the game's audio mixer.
    /// </summary>
    public class AudioManager
    {
        public enum AudioMixerParameters
        {
            MasterVolume,
            GuitarVolume,
            String0Volume,
            String1Volume,
            String2Volume,
            String3Volume,
            String4Volume,
            String5Volume
        }

        private const string MIXER_PATH = "GuitarMixer";

        private static AudioManager instance;
        private AudioMixer mixer;

        public static AudioManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AudioManager();
                    instance.mixer = Resources.Load<AudioMixer>(MIXER_PATH);
                }
                return instance;
            }
        }

        public void AudioMixerSetParameter(AudioMixerParameters parameter, float value)
        {
            mixer.SetFloat(parameter.ToString(), value);
        }

        public bool AudioMixerGetParameterValue(AudioMixerParameters parameter, out float value)
        {
            return mixer.GetFloat(parameter.ToString(), out value);
        }
    }
}
