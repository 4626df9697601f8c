/*
 * Rate-us popup attached to the main camera and scaled by its orthographic size divided by 4. Each
 * recognized answer passes its state to RateUsManager.Click, and any click then destroys the
 * popup.
 */
using UnityEngine;

namespace Torvotor.Guitar
{
	public class RateUsPopUp : MonoBehaviour, IPopUpInterface
	{
		public void ButtonTextClick(string name)
		{
			print(name);
			switch (name)
			{
				case "RateUsYes":
					RateUsManager.Click(RateUsManager.PopUpStates.RateDone);
					break;
				case "RateUsDont":
					RateUsManager.Click(RateUsManager.PopUpStates.DontShowAgain);
					break;
				case "RateUsNo":
					RateUsManager.Click(RateUsManager.PopUpStates.ShowAgain);
					break;
			}
			Close();
		}

		public void Awake()
		{
			transform.parent = Camera.main.transform;
			transform.localScale = Vector3.one * Camera.main.orthographicSize / PROJECTED_CAMERA_SCALE;
			transform.localPosition = Vector3.zero + Vector3.forward * 10;
		}

		public void Close()
		{
			Destroy(gameObject);
		}

		public void Show()
		{
		}

		private const float PROJECTED_CAMERA_SCALE = 4f;
	}
}
