using System;
using TouchScript.Gestures;
using TouchScript.Hit;
using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// The guitar of the scene: its frets on the solo background, the heights the solo layout
    /// reserves, and the effect its strings spawn. It resolves a touch to a string and fret, and
    /// in solo mode plays what its gestures touch.
    /// </summary>
    public class GuitarModel : MonoBehaviour
    {
        public int fretsCount = 25;
        /// <summary>
        /// X of each fret wire on the solo background, ascending: index 0 is fret 1.
        /// </summary>
        public float[] FretsScreenPositionsX = new float[0];
        public float soloModeNormalUIHeight;
        public float soloModeSmallGuitarHeight;
        public StringEffect stringEffect;
        /// <summary>
        /// How far from a string's line a touch still takes that string.
        /// </summary>
        public float stringTouchRadius = 0.3f;

        GuitarString touchedString;
        bool pulled;

        public static string RateUsLink()
        {
            return "market://details?id=" + Application.identifier;
        }

        void Awake()
        {
            int id = 0;
            foreach (Transform child in transform)
            {
                GuitarString guitarString = child.GetComponent<GuitarString>();
                if (guitarString)
                {
                    guitarString.Id = id++;
                }
            }
            if (FindObjectOfType<SoloModeCamera>())
            {
                GetComponent<PressGesture>().Pressed += SoloModePressed;
                GetComponent<PanGesture>().Panned += SoloModePanned;
                GetComponent<ReleaseGesture>().Released += SoloModeReleased;
            }
        }

        /// <summary>
        /// The world point of a gesture's touch, read as SoloModeCamera reads it.
        /// </summary>
        public static Vector3 TouchPoint(object sender)
        {
            return ((sender as Gesture).ActiveTouches[0].Hit as ITouchHit2D).Point;
        }

        /// <summary>
        /// Height of a string's resting line at x.
        /// </summary>
        public static float StringY(GuitarString guitarString, float x)
        {
            return guitarString.startPosition.y + (guitarString.endPosition.y - guitarString.startPosition.y) * (x - guitarString.startPosition.x) / (guitarString.endPosition.x - guitarString.startPosition.x);
        }

        /// <summary>
        /// The string nearest a world point within stringTouchRadius, and the fret under the point
        /// numbered as SoloModeCamera numbers them, kept within the loaded clips; null between
        /// strings.
        /// </summary>
        public FretTouchResult GetFretTouchResult(Vector3 point)
        {
            FretTouchResult result = null;
            float nearest = stringTouchRadius;
            foreach (GuitarString guitarString in GetComponentsInChildren<GuitarString>())
            {
                float distance = Mathf.Abs(point.y - StringY(guitarString, point.x));
                if (distance <= nearest)
                {
                    nearest = distance;
                    result = new FretTouchResult();
                    result.StringIndex = guitarString.Id;
                }
            }
            if (result != null)
            {
                int fret = Array.BinarySearch(FretsScreenPositionsX, point.x);
                result.FretIndex = Mathf.Min((fret < 0 ? ~fret : fret) + 1, fretsCount - 1);
            }
            return result;
        }

        void SoloModePressed(object sender, EventArgs e)
        {
            Vector3 point = TouchPoint(sender);
            FretTouchResult fretTouchResult = GetFretTouchResult(point);
            pulled = false;
            touchedString = null;
            if (fretTouchResult != null)
            {
                touchedString = GetComponentsInChildren<GuitarString>()[fretTouchResult.StringIndex];
                GameManager.Instance.GuitarAudioManager.PlayNote(fretTouchResult.StringIndex, fretTouchResult.FretIndex);
                touchedString.SoloModeTouch(point);
            }
        }

        void SoloModePanned(object sender, EventArgs e)
        {
            if (touchedString)
            {
                pulled = true;
                touchedString.StringPull(TouchPoint(sender));
            }
        }

        void SoloModeReleased(object sender, EventArgs e)
        {
            // A tap keeps its wave; only a pulled string is let go.
            if (touchedString && pulled)
            {
                touchedString.Release();
            }
            touchedString = null;
        }
    }
}
