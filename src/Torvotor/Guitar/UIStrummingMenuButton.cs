/*
 * Hides the children of the sibling StrummingMenuButtons object when the button wakes, keeping a
 * child named Sprite visible, so that menu starts closed.
 */
using Torvotor.TorvotorGUI;
using UnityEngine;
using UnityEngine.UI;

namespace Torvotor.Guitar
{
    public class UIStrummingMenuButton : UIAnimatedButtonClick
    {
        public override void Awake()
        {
            base.Awake();

            foreach (Transform child in transform.parent.transform.Find("StrummingMenuButtons").transform)
            {
                if (child.name != "Sprite")
                {
                    child.gameObject.SetActive(false);
                }
            }
        }

    }
}
