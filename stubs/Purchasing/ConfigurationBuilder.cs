// Stand-in for Unity IAP's ConfigurationBuilder and StandardPurchasingModule (Unity IAP, not available here).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        // The store-specific id is the first one listed in storeIDs (the stand-in store is none of the real stores).
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = id;
            if (storeIDs != null)
            {
                foreach (var pair in storeIDs)
                {
                    storeSpecificId = pair.Value;
                    break;
                }
            }
            products.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }
}
