/*
 * Base of the scene buttons. Awake takes the PressGesture on the same object, and OnEnable and
 * OnDisable subscribe and unsubscribe Pressed, so a disabled button ignores presses. Each press
 * runs the subclass's ButtonClick before the static ButtonClicked reaches every listener. state is
 * only stored here and is virtual for subclasses to override.
 */
using System;
using TouchScript.Gestures;
using UnityEngine;

namespace Torvotor.TorvotorGUI
{
    /// <summary>
    /// Base of every button: a press runs ButtonClick and then raises the static ButtonClicked with
    /// the button as sender.
    /// </summary>
    public class UIBaseButton : MonoBehaviour
    {
        public enum BUTTON_STATE { NORMAL, ENABLE }

        public static event EventHandler ButtonClicked;

        public GUIModel.GuiActions buttonClickAction;
        public Sprite enabledIcon;
        protected BUTTON_STATE _currentState;
        protected PressGesture pressGesture;
        private SpriteRenderer spriteRenderer;

        public virtual BUTTON_STATE state
        {
            get { return _currentState; }
            set { _currentState = value; }
        }

        public SpriteRenderer SpriteRenderer
        {
            get
            {
                // Looked up once and cached; a missing renderer stays null and is searched for
                // again on each access.
                if (!spriteRenderer)
                {
                    spriteRenderer = GetComponent<SpriteRenderer>();
                }
                return spriteRenderer;
            }
        }

        public virtual void Awake()
        {
            // The object must carry a PressGesture, since OnEnable and OnDisable use it without a
            // check.
            pressGesture = GetComponent<PressGesture>();
        }

        public virtual void OnEnable()
        {
            pressGesture.Pressed += Pressed;
        }

        public virtual void OnDisable()
        {
            pressGesture.Pressed -= Pressed;
        }

        protected virtual void Start()
        {
        }

        protected virtual void ButtonClick()
        {
        }

        protected virtual void Pressed(object sender, EventArgs e)
        {
            ButtonClick();
            if (ButtonClicked != null)
            {
                ButtonClicked(this, EventArgs.Empty);
            }
        }
    }
}
