/*
 * Shows the promo button only when it fits in the free strip between the left edge of the camera
 * view and the small guitar panel, after room is kept for the drum button. Refresh recomputes this
 * on start, once more after the first frame, on enable, and whenever the ads setting or the camera
 * size changes.
 */
using UnityEngine;
using Torvotor.TorvotorGUI;

namespace Torvotor.Guitar.SoloMode
{
    public class PromoButton : UIButtonSceneManagerClick
    {
        BoxCollider2D smallguitarCollider;
        BoxCollider2D drumButtonCollider;
        BoxCollider2D _collider;
        SpriteRenderer _sprite;

        public override void Awake()
        {
            base.Awake();
            smallguitarCollider = FindObjectOfType<SoloModeSmallGuitarPanel>().GetComponent<BoxCollider2D>();
            drumButtonCollider = FindObjectOfType<PlayDrumSoloMode>().GetComponent<BoxCollider2D>();
            _collider = GetComponent<BoxCollider2D>();
            _sprite = GetComponentInChildren<SpriteRenderer>();
        }

        protected override void Start()
        {
            base.Start();
            Refresh();
            // Refresh runs again at the end of the first frame, using whatever collider bounds and
            // camera size hold by then.
            StartCoroutine(InitCoroutine());
        }

        System.Collections.IEnumerator InitCoroutine()
        {
            yield return new WaitForEndOfFrame();
            Refresh();
        }

        public void Refresh()
        {
            // This is the distance from the view's left edge to the panel's left edge. With the
            // camera at x 0, aspect 2 and size 4, the edge is at -8. A panel min.x of -2 gives 6,
            // a drum button 2 wide leaves 4, and a promo button 3 wide is then shown.
            float rightX = smallguitarCollider.bounds.min.x - Camera.main.transform.position.x - (-Camera.main.aspect * Camera.main.orthographicSize);        
            float leftX = rightX - drumButtonCollider.size.x;      
            if (_collider.size.x <= leftX)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        void Hide()
        {
            // Both the collider and the sprite are toggled, so a hidden button is neither drawn
            // nor hit through its collider.
            _collider.enabled = false;
            _sprite.enabled = false;
        }

        void Show()
        {
            _collider.enabled = true;
            _sprite.enabled = true;
        }

        public override void OnEnable()
        {
            base.OnEnable();
            Refresh();
            Payment.OnDisableAdsChange += Refresh;
            SoloModeCamera.OnCameraSizeChange += Refresh;
        }

        public override void OnDisable()
        {
            base.OnDisable();
            Payment.OnDisableAdsChange -= Refresh;
            SoloModeCamera.OnCameraSizeChange -= Refresh;
        }
    }
}
