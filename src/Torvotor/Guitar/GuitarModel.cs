using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// The guitar of the scene: its frets on the solo background, the heights the solo layout
    /// reserves, and the effect its strings spawn.
    /// </summary>
    public class GuitarModel : MonoBehaviour
    {
        public int fretsCount = 25;
        /// <summary>
        /// X of each fret wire on the solo background, ascending: index 0 is fret 1.
        /// </summary>
        public float[] FretsScreenPositionsX;
        public float soloModeNormalUIHeight;
        public float soloModeSmallGuitarHeight;
        public StringEffect stringEffect;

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
        }
    }
}
