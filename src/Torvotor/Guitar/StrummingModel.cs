using System.Collections.Generic;

namespace Torvotor.Guitar
{
    /// <summary>
    /// The strums by name: the order in which a strum plays the strings.
    /// </summary>
    public class StrummingModel
    {
        private Dictionary<string, int[]> strums = new Dictionary<string, int[]>
        {
            { "Down", new[] { 0, 1, 2, 3, 4, 5 } },
            { "Up", new[] { 5, 4, 3, 2, 1, 0 } }
        };

        public int[] GetStrum(string name)
        {
            int[] strum;
            strums.TryGetValue(name, out strum);
            return strum;
        }
    }
}
