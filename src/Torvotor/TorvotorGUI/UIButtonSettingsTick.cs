/*
 * A tick box bound to one boolean setting: on enable it reads the setting and shows either the
 * enabled icon or no sprite. A click hands the button first to the settings handler and then to
 * the GUI scene manager.
 */
using Torvotor.Guitar;
using UnityEngine;

namespace Torvotor.TorvotorGUI
{
    public class UIButtonSettingsTick : UIButtonState
    {
        public Guitar.Settings.SettingsValuesNames settingsValueName;
        GUISceneManager guiSceneManager;
        [HideInInspector]
        public float value;

        public override void OnEnable()
        {
            base.OnEnable();
            
            if (Guitar.GameManager.Instance.Settings.GetBoolValue(settingsValueName))
            {
                state = BUTTON_STATE.ENABLE;
            }
            else
            {
                state = BUTTON_STATE.NORMAL;
            }
            guiSceneManager = Guitar.GameManager.Instance.GuiInstance;
        }

        public override BUTTON_STATE state
        {
            get{return _currentState;}
            // Only NORMAL and ENABLE change the sprite, and only when a SpriteRenderer exists;
            // other states are stored without touching it.
            set
            {
                _currentState = value;
                switch (_currentState)
                {
                    case BUTTON_STATE.NORMAL:
                        if(SpriteRenderer)
                            SpriteRenderer.sprite = null;
                        break;
                    case BUTTON_STATE.ENABLE:
                        if (SpriteRenderer)
                            SpriteRenderer.sprite = enabledIcon;
                        break;
                }
            }
        }

        #region MonoBehaviourFunctions
        protected override void ButtonClick()
        {
            Guitar.GameManager.Instance.Settings.UIButtonSettingsTickHandler(this);
            guiSceneManager.UIButtonTouchHandler(this);
        }
        #endregion
    }
}
