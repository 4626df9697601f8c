/*
 * Plays the strings of a named strum from StrummingModel one after another through
 * ChordsModeController, 0.05 seconds apart. A new click or the button's release stops a strum that
 * is still running.
 */
using System.Collections;
using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// Plays a strum over the strings while its button is held.
    /// </summary>
    public class StrummingController : MonoBehaviour
    {
        private const float STRING_DELAY = 0.05f;

        public void ButtonClick(string name)
        {
            int[] strum = GameManager.Instance.StrummingModel.GetStrum(name);
            // Stopping first makes a second click restart the strum instead of interleaving two;
            // an unknown name only stops the running one.
            StopAllCoroutines();
            if (strum != null)
            {
                StartCoroutine(Strum(strum));
            }
        }

        public void ButtonReleased()
        {
            StopAllCoroutines();
        }

        private IEnumerator Strum(int[] strum)
        {
            ChordsModeController chordsModeController = FindObjectOfType<ChordsModeController>();
            foreach (int stringIndex in strum)
            {
                chordsModeController.PlayString(stringIndex);
                yield return new WaitForSeconds(STRING_DELAY);
            }
        }
    }
}
