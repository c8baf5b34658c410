// Stand-in for Unity IAP's UnityPurchasing (Unity IAP, not available here): initializes the stand-in store at once.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        // Every product gets the placeholder price $0.99 (USD). listener.OnInitialized is called before this returns.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new Product[builder.products.Count];
            var ids = new string[products.Length];
            for (int i = 0; i < products.Length; i++)
            {
                products[i] = new Product(builder.products[i], new ProductMetadata("$0.99", "USD", 0.99m));
                ids[i] = builder.products[i].id;
            }
            var store = new StandInStore(listener, new ProductCollection(products));
            Host.Log.WriteLine("Purchasing Initialize: " + string.Join(", ", ids));
            // Unity IAP calls OnInitialized later, not before Initialize returns.
            listener.OnInitialized(store, store);
        }
    }
}
