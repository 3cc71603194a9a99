/*
 * Returns the error provider registered for a product id. An id with no entry makes the dictionary
 * indexer throw KeyNotFoundException.
 */
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    public class ErrorProviderFactory : IErrorProviderFactory
    {
        private Dictionary<int, IErrorProvider> _providers;

        public ErrorProviderFactory(Dictionary<int, IErrorProvider> providers)
        {
            this._providers = providers;
        }

        public IErrorProvider GetProvider(int productId)
        {
            return _providers[productId];
        }
    }
}
