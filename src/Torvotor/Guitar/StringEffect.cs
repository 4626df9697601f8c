/*
 * Shows a sprite briefly at a point on the parent GuitarString when Touch is called with
 * FxSettingsManager.SpecialEffects on. Each new touch moves the flash and restarts its timer, so
 * quick touches keep one flash visible rather than stacking several.
 */
using System.Collections;
using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// Flash shown where its string is touched, while special effects are on.
    /// </summary>
    public class StringEffect : MonoBehaviour
    {
        private const float SHOW_TIME = 0.3f;

        private GuitarString guitarString;
        private SpriteRenderer sprite;

        void Awake()
        {
            sprite = GetComponent<SpriteRenderer>();
            sprite.enabled = false;
        }

        public void Touch(int point)
        {
            if (!FxSettingsManager.SpecialEffects)
            {
                return;
            }
            if (!guitarString)
            {
                guitarString = GetComponentInParent<GuitarString>();
            }
            // An index outside the string's Points is clamped to the first or last point, so -3
            // gives Points[0].
            transform.position = guitarString.Points[Mathf.Clamp(point, 0, guitarString.Points.Count - 1)];
            StopAllCoroutines();
            StartCoroutine(Show());
        }

        private IEnumerator Show()
        {
            sprite.enabled = true;
            yield return new WaitForSeconds(SHOW_TIME);
            sprite.enabled = false;
        }
    }
}
