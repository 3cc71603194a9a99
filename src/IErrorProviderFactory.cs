namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface for Error message provider
    /// </summary>
    public interface IErrorProviderFactory
    {
        /// <summary>
        /// Gets the provider for Product.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <returns>error message provider</returns>
        IErrorProvider GetProvider(int productId);
    }
}
