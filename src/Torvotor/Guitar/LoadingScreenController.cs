/*
 * Loading overlay kept across scene loads; Show and Hide toggle its BoxCollider2D together with a
 * cached child named Canvas.
 */
using UnityEngine;

namespace Torvotor.Guitar
{
    public class LoadingScreenController : MonoBehaviour
    {
        GameObject canvas;
        GameObject Canvas
        {
            get
            {
                // Unity's null check treats a destroyed object as null, so the lookup repeats if
                // the cached canvas was destroyed.
                if (canvas == null)
                {
                    canvas = transform.Find("Canvas").gameObject;
                }
                return canvas;
            }
        }


        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void Show()
        {
            GetComponent<BoxCollider2D>().enabled = true;
            Canvas.SetActive(true);
        }

        public void Hide()
        {
            GetComponent<BoxCollider2D>().enabled = false;
            Canvas.SetActive(false);
        }

    }
}
