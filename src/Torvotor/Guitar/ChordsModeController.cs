using System.Collections.Generic;
using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// Plays the strings of the current chord in chord mode.
    /// </summary>
    public class ChordsModeController : MonoBehaviour
    {
        public delegate void PlayStringEvent(Vector3 position, FretTouchResult fretTouchResult);
        public static event PlayStringEvent OnPlayString;

        private Chord currentChord;
        private GuitarString[] strings;

        public Chord CurrentChord
        {
            get { return currentChord; }
        }

        void Start()
        {
            currentChord = GameManager.Instance.ChordsManager.Chords[0];
            strings = new GuitarString[GuitarAudioManager.STRINGS_COUNT];
            foreach (GuitarString guitarString in FindObjectsOfType<GuitarString>())
            {
                strings[guitarString.Id] = guitarString;
            }
        }

        public void PlayString(int stringIndex, bool press = false)
        {
            int fret = currentChord.Frets[stringIndex];
            if (fret < 0)
            {
                return;
            }
            GuitarString guitarString = strings[stringIndex];
            Vector3 position = (guitarString.startPosition + guitarString.endPosition) / 2;
            guitarString.ChordModeTouch(position, press);
            GameManager.Instance.GuitarAudioManager.PlayNote(stringIndex, fret);

            FretTouchResult fretTouchResult = new FretTouchResult();
            fretTouchResult.StringIndex = stringIndex;
            fretTouchResult.FretIndex = fret;
            if (OnPlayString != null)
            {
                OnPlayString(position, fretTouchResult);
            }
        }
    }
}
