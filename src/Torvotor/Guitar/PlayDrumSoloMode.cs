/*
 * Toggles the solo-mode drums on each click. It swaps the "Off" child for the "NutkiSmallFX"
 * effect and passes the new state to SoloModeGUIManager.
 */
using Torvotor.TorvotorGUI;
using UnityEngine;

namespace Torvotor.Guitar
{
    public class PlayDrumSoloMode : UIButtonSceneManagerClick
    {
        private GameObject off;
        private GameObject nutkiFx;

        public bool isPlaying { get; private set; }

        protected override void Start()
        {
            base.Start();
            off = transform.Find("Off").gameObject;
            nutkiFx = transform.Find("NutkiSmallFX").gameObject;
        }

        protected override void ButtonClick()
        {
            // isPlaying starts false, so the first click turns the drums on.
            isPlaying = !isPlaying;
            nutkiFx.SetActive(isPlaying);
            off.SetActive(!isPlaying);
            ((SoloModeGUIManager)guiSceneManager).PlayDrums(isPlaying);
        }
    }
}
