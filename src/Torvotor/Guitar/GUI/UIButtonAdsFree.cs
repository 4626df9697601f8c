/*
 * Shows a button that starts the ad-removal purchase and hides itself once ads are disabled, both
 * when it is enabled and when the payment code reports a change while it is active.
 */
using Torvotor.TorvotorGUI;
using UnityEngine;

namespace Torvotor.Guitar.GUI
{
    public class UIButtonAdsFree : UIButtonClick
    {
        public override void OnEnable()
        {
            base.OnEnable();
            // The handler is added only while enabled and removed in OnDisable, so a hidden button
            // keeps no subscription.
            Payment.OnDisableAdsChange += BannerChange;
            if (GameManager.Instance.PaymentController.IsDisableAds)
            {
                gameObject.SetActive(false);
            }
        }
        public override void OnDisable()
        {
            base.OnDisable();
            Payment.OnDisableAdsChange -= BannerChange;
        }
        protected override void ButtonClick()
        {
            GameManager.Instance.PaymentController.Buy(Payment.PaymentItem.AdsFree);
        }

        private void BannerChange()
        {
            Debug.Log("BannerChange() isDisableAds: " + GameManager.Instance.PaymentController.IsDisableAds);
            if (GameManager.Instance.PaymentController.IsDisableAds)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
