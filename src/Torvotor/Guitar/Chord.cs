namespace Torvotor.Guitar
{
    /// <summary>
    /// A chord: its name and the fret pressed on each string, -1 for a string not played.
    /// </summary>
    public class Chord
    {
        public string Name;
        public int[] Frets;
    }
}
