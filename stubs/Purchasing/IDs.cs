// Stand-in for Unity IAP's IDs (store name -> store-specific product id), filled by a collection initializer.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        /// <summary>
        /// One store only, unlike Unity IAP's params list of stores.
        /// </summary>
        public void Add(string id, string store)
        {
            ids[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
