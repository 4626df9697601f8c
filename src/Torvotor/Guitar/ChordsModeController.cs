/*
 * Plays the current chord, which is always the first loaded chord, in chord mode. Start indexes
 * the scene's strings by their Id and subscribes to the guitar's gestures. A press plays the
 * string touched, a pan plays every string crossed, and a long press damps a string until release.
 * Each note played fires the static OnPlayString event with its position and fret.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TouchScript.Gestures;
using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// Plays the strings of the current chord in chord mode, by the strumming buttons and by
    /// touches on the guitar.
    /// </summary>
    public class ChordsModeController : MonoBehaviour
    {
        public delegate void PlayStringEvent(Vector3 position, FretTouchResult fretTouchResult);
        public static event PlayStringEvent OnPlayString;

        private Chord currentChord;
        private GuitarString[] strings;
        private GuitarModel guitarModel;
        private Vector3 lastTouchPoint;
        private GuitarString heldString;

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
                // Each string lands in the slot given by its Id, so Ids must run from 0 to
                // STRINGS_COUNT - 1.
                strings[guitarString.Id] = guitarString;
            }
            guitarModel = FindObjectOfType<GuitarModel>();
            guitarModel.GetComponent<PressGesture>().Pressed += GuitarPressed;
            guitarModel.GetComponent<PanGesture>().Panned += GuitarPanned;
            guitarModel.GetComponent<LongPressGesture>().LongPressed += GuitarLongPressed;
            guitarModel.GetComponent<ReleaseGesture>().Released += GuitarReleased;
        }

        public void PlayString(int stringIndex, bool press = false)
        {
            // Without a position, the string is played at its midpoint between startPosition and
            // endPosition.
            PlayString(stringIndex, (strings[stringIndex].startPosition + strings[stringIndex].endPosition) / 2, press);
        }

        public void PlayString(int stringIndex, Vector3 position, bool press = false)
        {
            int fret = currentChord.Frets[stringIndex];
            // A muted string (-1) plays no sound, gets no touch effect and raises no event.
            if (fret < 0)
            {
                return;
            }
            GuitarString guitarString = strings[stringIndex];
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

        private void GuitarPressed(object sender, EventArgs e)
        {
            lastTouchPoint = GuitarModel.TouchPoint(sender);
            FretTouchResult fretTouchResult = guitarModel.GetFretTouchResult(lastTouchPoint);
            if (fretTouchResult != null)
            {
                PlayString(fretTouchResult.StringIndex, lastTouchPoint, true);
            }
        }

        // Every string whose line the finger reached since the last point is played, nearest
        // to that point first.
        private void GuitarPanned(object sender, EventArgs e)
        {
            Vector3 point = GuitarModel.TouchPoint(sender);
            // Each string's y is measured at the new x. A string plays when it lies between the
            // last y and the new y, counting the new y but not the last; for example a move from y
            // 2.0 to 0.0 plays 1.5 and then 0.5, but not 2.5.
            foreach (GuitarString guitarString in strings.OrderBy(s => Mathf.Abs(GuitarModel.StringY(s, point.x) - lastTouchPoint.y)))
            {
                float y = GuitarModel.StringY(guitarString, point.x);
                if (y != lastTouchPoint.y && (y - lastTouchPoint.y) * (y - point.y) <= 0)
                {
                    PlayString(guitarString.Id, new Vector3(point.x, y, point.z));
                }
            }
            // The new point becomes the start of the next pan step.
            lastTouchPoint = point;
        }

        // A finger held still on a string damps it until it is lifted.
        private void GuitarLongPressed(object sender, EventArgs e)
        {
            FretTouchResult fretTouchResult = guitarModel.GetFretTouchResult(GuitarModel.TouchPoint(sender));
            if (fretTouchResult != null)
            {
                heldString = strings[fretTouchResult.StringIndex];
                heldString.Suppress(true);
            }
        }

        private void GuitarReleased(object sender, EventArgs e)
        {
            // A release without an earlier long press on a string does nothing.
            if (heldString)
            {
                heldString.Suppress(false);
                heldString = null;
            }
        }
    }
}
