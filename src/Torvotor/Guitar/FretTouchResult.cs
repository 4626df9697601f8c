/*
 * Holds the string index and fret index of a touch on the fretboard as a plain data object with
 * settable properties.
 */
using UnityEngine;
using TouchScript.Hit;

namespace Torvotor.Guitar
{
    public class FretTouchResult
    {
        int stringIndex;
        int fretIndex;
        Chord chord;

        public FretTouchResult()
        {
        }

        public int StringIndex
        {
            set
            {
                stringIndex = value;
            }
            get
            {
                return stringIndex;
            }
        }

        public override string ToString()
        {
            // Only the two indices appear in the text, e.g. "stringIndex: 2, fretIndex: 5".
            return "stringIndex: " + stringIndex + ", fretIndex: " + fretIndex;
        }

        public int FretIndex
        {
            set
            {
                fretIndex = value;
            }
            get
            {
                return fretIndex;
            }
        }
    }
}
