/*
 * Popup attached to the main camera. While open, it turns off the colliders of a metronome GUI
 * controller, and Close turns them back on. Its scale is the camera's orthographic size divided by
 * 5. Yes asks the chord mode GUI manager to switch to the solo mode scene; No closes the popup.
 */
using UnityEngine;

namespace Torvotor.Guitar
{
	public class InfoPopup : MonoBehaviour, IPopUpInterface
	{
		public void Awake()
		{
			if (GameObject.FindObjectOfType<MetronomGUIController>())
			{
				GameObject.FindObjectOfType<MetronomGUIController>().DisableColliders();
			}

			transform.parent = Camera.main.transform;
			transform.localScale = Vector3.one * Camera.main.orthographicSize / PROJECTED_CAMERA_SCALE;
			transform.localPosition = Vector3.zero + Vector3.forward * 10;
		}

		private void Start()
		{
		}

		public void Close()
		{
			if (GameObject.FindObjectOfType<MetronomGUIController>())
			{
				GameObject.FindObjectOfType<MetronomGUIController>().EnableColliders();
			}

			Destroy(gameObject);
		}

		public void Show()
		{
		}

		public void ButtonTextClick(string name)
		{
			switch (name)
			{
				case "Yes":
					var chordModeController = FindObjectOfType<ChordModeGUIManager>();
					if (chordModeController)
					{
						chordModeController.ChangeScene(GameManager.Scenes.SoloModeScene);
					}
					break;
				case "No":
					Close();
					break;
			}
		}

		private const float PROJECTED_CAMERA_SCALE = 5f;
	}
}
