/*
 * Wraps a purchasing manager for the single in-app item that disables ads. The constructor
 * registers the product if the manager is not initialized and subscribes to purchase success.
 * Unless ads are already off, it then checks whether the product was bought. A purchase or a
 * restore goes through the IsDisableAds setter, which stores and saves the flag, hides the banner
 * and raises OnDisableAdsChange.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using Torvotor.Payment;
using GleyPlugins.Torvotor;
using Product = Torvotor.Payment.Product;

namespace Torvotor.Guitar
{
public class Payment
{
    public enum PaymentItem
    {
		AdsFree
    }

	public const string DISABLE_ADS_GOOLE_PLAY_ID = "pl.torvotor.classicguitar.disableads";
	public const string DISABLE_ADS_IOS_ID = "pl.torvotor.classicguitar.disableads";
	public const string DISABLE_ADS_ID = "disableads";

    PurchasingManager purchaseManager;

    public Payment(PurchasingManager purchaseManager)
    {
        Debug.Log("Payment constructro");
        this.purchaseManager = purchaseManager;

		InitIAP();
		
		purchaseManager.PurchaseSuccess += PurchaseSuccess;

		// RestoreIAP checks ownership only when the manager reports IsInitialized; otherwise it
		// returns without change.
		if(!IsDisableAds)
			RestoreIAP();
        
    }

    public delegate void PaymentEvent();
    public static event PaymentEvent OnDisableAdsChange;

	public bool IsDisableAds
	{
		get
		{
			// Read from settings on every access, so once saved the value carries over to later
			// runs.
			return GameManager.Instance.Settings.GetBoolValue(Settings.SettingsValuesNames.NoAds);
		}
		private set
		{
			GameManager.Instance.Settings.SetValue(Settings.SettingsValuesNames.NoAds, value);
			GameManager.Instance.SaveSettings();
			if(value)
			{
				AdsManager.Instance.HideBanner();
			}
			// Fires on every assignment, after the settings are saved.
			if(OnDisableAdsChange != null)
			{
				OnDisableAdsChange();
			}
		}
	}

    public void RestoreIAP()
    {
		if(purchaseManager.IsInitialized)
		{
			if(purchaseManager.GetIsProductBought(DISABLE_ADS_ID))
			{
				AdsManager.Instance.DisableAds();
				IsDisableAds = true;
			}
		}
    }

    public void RestorePurchases()
    {
        purchaseManager.RestorePurchases();
    }

    public void Buy(PaymentItem item)
    {
        switch (item)
        {
            case PaymentItem.AdsFree:
                purchaseManager.BuyProduct(DISABLE_ADS_ID);
                break;
            default:
                break;
        }
    }

    public void InitIAP()
    {
        if (!purchaseManager.IsInitialized)
        {
            List<Product> products = new List<Product>();
            
            Product p =new Product();
			p.ID = DISABLE_ADS_ID;
			p.ProductNameGooglePlay = DISABLE_ADS_GOOLE_PLAY_ID;
			p.ProductNameApple = DISABLE_ADS_IOS_ID;
			// Registered as non-consumable, so ownership persists and can be restored.
			p.Type = ProductType.NonConsumable;
			products.Add(p);
						

            purchaseManager.InitializePurchasing(products);
        }
    }

    void PurchaseSuccess(Product product)
    {
        // Other product IDs are ignored.
        switch (product.ID)
        {
			case DISABLE_ADS_ID:
			AdsManager.Instance.DisableAds();
			IsDisableAds = true;
			break;
        }
    }
}
}
