/*
 * Button that plays its animation once at Start if the solo mode GUI manager is already in
 * full-screen state.
 */
using UnityEngine;
using Torvotor.TorvotorGUI;

namespace Torvotor.Guitar
{
    public class ChangeSoloModeGUIStateButton : UIAnimatedButtonClick
    {
        protected override void Start()
        {
            base.Start();
            if(FindObjectOfType<SoloModeGUIManager>().CurrentGuiState == SoloModeGUIManager.GuiStates.FullScreen)
                PlayAnimation();
        }
    }
}
