// Small working replacement for the TouchScript input library: input sources read the pointer
// from Input each frame, a touch hits the topmost enabled BoxCollider2D under it (nearest the
// camera, the newest among equals), and that object's gestures hear the touch begin, move and end.
using System;
using System.Collections.Generic;
using System.Linq;
using TouchScript.Gestures;
using TouchScript.Hit;
using UnityEngine;

namespace TouchScript.Hit
{
    public interface ITouchHit { }
    public interface ITouchHit2D : ITouchHit { Vector3 Point { get; } }
}

namespace TouchScript
{
    public class TouchPoint : ITouchHit2D
    {
        /// <summary>
        /// Hit is the touch itself and Point is the camera's screen-to-world point, while
        /// TouchScript fills Hit from its hit testers.
        /// </summary>
        public ITouchHit Hit { get { return this; } }
        public Vector3 Point { get; internal set; }
        public Vector2 Position { get; internal set; }
        public Vector2 PreviousPosition { get; internal set; }
        internal float began;
        internal GameObject target;
    }
}

namespace TouchScript.InputSources
{
    public abstract class InputSource : MonoBehaviour
    {
        TouchPoint touch;

        void Update()
        {
            // Only mouse button 0 is read, so there is at most one touch; TouchScript tracks many
            // touches at once.
            bool down = Input.GetMouseButton(0);
            Vector2 position = Input.mousePosition;
            if (down && touch == null) Begin(position);
            else if (touch != null && down)
            {
                touch.PreviousPosition = touch.Position;
                touch.Position = position;
                touch.Point = Camera.main.ScreenToWorldPoint(position);
                foreach (Gesture g in Gestures()) g.TouchUpdated(touch, (Vector3)touch.Position != touch.PreviousPosition);
            }
            else if (touch != null)
            {
                foreach (Gesture g in Gestures()) g.TouchEnded(touch);
                touch = null;
            }
        }

        void Begin(Vector2 position)
        {
            Camera camera = Camera.main;
            if (camera == null) return;
            Vector3 point = camera.ScreenToWorldPoint(position);
            BoxCollider2D hit = FindObjectsOfType<BoxCollider2D>()
                .Where(c => c.isActiveAndEnabled && point.x >= c.bounds.min.x && point.x <= c.bounds.max.x && point.y >= c.bounds.min.y && point.y <= c.bounds.max.y)
                .Reverse().OrderBy(c => c.transform.position.z).FirstOrDefault();
            if (hit == null) return;
            touch = new TouchPoint { Point = point, Position = position, PreviousPosition = position, began = Time.time, target = hit.gameObject };
            foreach (Gesture g in Gestures()) g.TouchBegan(touch);
        }

        IEnumerable<Gesture> Gestures()
        {
            return touch.target == null ? Enumerable.Empty<Gesture>() : touch.target.components.OfType<Gesture>().Where(g => g.isActiveAndEnabled);
        }
    }

    public class MouseInput : InputSource
    {
        /// <summary>
        /// This flag is ignored here; TouchScript's MouseInput turns itself off on mobile platforms
        /// when it is set.
        /// </summary>
        public bool DisableOnMobilePlatforms = true;
    }

    public class MobileInput : InputSource
    {
        /// <summary>
        /// Ignored here as well, unlike TouchScript.
        /// </summary>
        public bool DisableOnNonTouchPlatforms = true;
    }
}

namespace TouchScript.Gestures
{
    public abstract class Gesture : MonoBehaviour
    {
        public IList<TouchPoint> ActiveTouches = new List<TouchPoint>();
        public Vector2 ScreenPosition { get { return ActiveTouches.Count > 0 ? ActiveTouches[0].Position : Vector2.zero; } }
        public Vector2 PreviousScreenPosition { get { return ActiveTouches.Count > 0 ? ActiveTouches[0].PreviousPosition : Vector2.zero; } }

        internal virtual void TouchBegan(TouchPoint touch) { ActiveTouches.Add(touch); }
        internal virtual void TouchUpdated(TouchPoint touch, bool moved) { }
        internal virtual void TouchEnded(TouchPoint touch) { ActiveTouches.Remove(touch); }

        protected void Raise(EventHandler<EventArgs> handler)
        {
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }

    public class PressGesture : Gesture
    {
        public event EventHandler<EventArgs> Pressed;
        internal override void TouchBegan(TouchPoint touch)
        {
            base.TouchBegan(touch);
            Raise(Pressed);
        }
    }

    public class ReleaseGesture : Gesture
    {
        public event EventHandler<EventArgs> Released;
        internal override void TouchEnded(TouchPoint touch)
        {
            Raise(Released);
            base.TouchEnded(touch);
        }
    }

    public class LongPressGesture : Gesture
    {
        const float TimeToPress = 0.5f;
        public event EventHandler<EventArgs> LongPressed;
        bool fired;
        Vector2 start;

        internal override void TouchBegan(TouchPoint touch)
        {
            base.TouchBegan(touch);
            fired = false;
            start = touch.Position;
        }

        internal override void TouchUpdated(TouchPoint touch, bool moved)
        {
            // A touch that drifts half a centimetre before the hold is over is no long press.
            fired |= Mathf.Max(Mathf.Abs(touch.Position.x - start.x), Mathf.Abs(touch.Position.y - start.y)) > Screen.dpi * 0.5f / 2.54f;
            if (fired || Time.time - touch.began < TimeToPress) return;
            fired = true;
            Raise(LongPressed);
        }
    }

    public class PanGesture : Gesture
    {
        public event EventHandler<EventArgs> Panned;
        internal override void TouchUpdated(TouchPoint touch, bool moved)
        {
            if (moved) Raise(Panned);
        }
    }

    /// <summary>
    /// TapGesture has no Tapped event here and never fires, unlike TouchScript's.
    /// </summary>
    public class TapGesture : Gesture { }
}

namespace TouchScript.Gestures.Simple
{
    public class SimplePanGesture : PanGesture { }
}
