/*
 * Deactivates its game object once ads are disabled, checking at Start and whenever Payment raises
 * the disable-ads change event.
 */
using UnityEngine;

namespace Torvotor.Guitar
{
public class HideOnDisableAds : MonoBehaviour 
{	
	void Awake () 
	{
	}

	void Start () 
	{
		Refresh();
	}

	void OnEnable()
	{
        Payment.OnDisableAdsChange += Refresh;
	}

	void OnDisable()
	{
        Payment.OnDisableAdsChange -= Refresh;
	}

	public void Refresh()
	{
		if(GameManager.Instance.PaymentController.IsDisableAds)
		{
			gameObject.SetActive(false);
		}
	}

}
}
