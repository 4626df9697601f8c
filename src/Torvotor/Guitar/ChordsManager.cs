/*
 * Reads every Chord element of the Chords text asset into a list, replacing any earlier load so
 * that repeated calls do not duplicate chords. Each frets attribute is split on single spaces, and
 * "x" becomes -1; for example "x 3 2 0 1 0" gives -1, 3, 2, 0, 1, 0.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// The chords that chord mode plays, read from the Chords XML in Resources.
    /// </summary>
    public class ChordsManager
    {
        private const string CHORDS_PATH = "Chords";

        private List<Chord> chords = new List<Chord>();

        public List<Chord> Chords
        {
            get { return chords; }
        }

        public void LoadChordsFromXml()
        {
            chords.Clear();
            XmlDocument document = new XmlDocument();
            document.LoadXml(Resources.Load<TextAsset>(CHORDS_PATH).text);
            foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("Chord"))
            {
                Chord chord = new Chord();
                chord.Name = element.GetAttribute("name");
                string[] frets = element.GetAttribute("frets").Split(' ');
                chord.Frets = new int[frets.Length];
                for (int i = 0; i < frets.Length; i++)
                {
                    // Any token other than "x" must parse as an integer; an empty token from a
                    // double space fails int.Parse.
                    chord.Frets[i] = frets[i] == "x" ? -1 : int.Parse(frets[i]);
                }
                chords.Add(chord);
            }
        }
    }
}
