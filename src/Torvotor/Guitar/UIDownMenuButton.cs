/*
 * Hides every child of the sibling object named DownMenuButtons when the button wakes, so that
 * menu starts closed; the parent must contain that object.
 */
using Torvotor.TorvotorGUI;
using UnityEngine;
using UnityEngine.UI;

namespace Torvotor.Guitar
{
    public class UIDownMenuButton : UIAnimatedButtonClick
    {
        public override void Awake()
        {
            base.Awake();

            foreach (Transform child in transform.parent.transform.Find("DownMenuButtons").transform)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
