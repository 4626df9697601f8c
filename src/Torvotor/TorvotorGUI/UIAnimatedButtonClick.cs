/*
 * Toggles a menu on each click. Opening activates the menu's inactive children and records them,
 * and closing deactivates only the recorded ones, so children that were already active stay as
 * they were. base.ButtonClick runs after either branch.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Torvotor.TorvotorGUI
{
    /// <summary>
    /// Button that opens and closes its menu: opening shows the menu's hidden children, closing
    /// hides them again.
    /// </summary>
    public class UIAnimatedButtonClick : UIButtonSceneManagerClick
    {
        public Transform menu;
        /// <summary>
        /// Holds what PlayAnimation switched on, so RewindAnimation undoes exactly that; it is
        /// emptied after each close.
        /// </summary>
        private List<GameObject> shownItems = new List<GameObject>();
        private bool isOpen;

        public bool IsOpen
        {
            get { return isOpen; }
        }

        public void PlayAnimation()
        {
            isOpen = true;
            // With no menu set, the button still counts as open.
            if (menu)
            {
                foreach (Transform item in menu)
                {
                    if (!item.gameObject.activeSelf)
                    {
                        shownItems.Add(item.gameObject);
                        item.gameObject.SetActive(true);
                    }
                }
            }
        }

        public void RewindAnimation()
        {
            isOpen = false;
            foreach (GameObject item in shownItems)
            {
                item.SetActive(false);
            }
            shownItems.Clear();
        }

        protected override void ButtonClick()
        {
            if (isOpen)
            {
                RewindAnimation();
            }
            else
            {
                PlayAnimation();
            }
            base.ButtonClick();
        }
    }
}
