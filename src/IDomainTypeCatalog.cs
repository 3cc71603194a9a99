using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The public interface of a domain type catalog containing all types which have to be serialized.
    /// </summary>
    public interface IDomainTypeCatalog
    {
        /// <summary>
        /// Gets the catlog with all types which have to be serialized.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <returns>The catalog of key known types.</returns>
        System.Type[] GetCatalog(short productId);

        /// <summary>
        /// Gets all an array of all types the catalog has.
        /// </summary>
        /// <returns>An array that should be used for serializing the back end domain objects.</returns>
        System.Type[] GetAllTypes();
    }
}
