using UnityEngine.Purchasing;

namespace Torvotor.Payment
{
    /// <summary>
    /// An in-app product: the app's own ID and its name in each store.
    /// </summary>
    public class Product
    {
        public string ID;
        public string ProductNameGooglePlay;
        public string ProductNameApple;
        public ProductType Type;
    }
}
