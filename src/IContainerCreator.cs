using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Creates the product container to be able to resolve the backend component's interfaces.
    /// </summary>
    /// <remarks>Injected</remarks>
    public interface IContainerCreator
    {
        /// <summary>
        /// Gets all product id's that are supported by the code container.
        /// </summary>
        /// <value>The product ids.</value>
        IEnumerable<string> SupportedProductIds { get; }

        /// <summary>
        /// Gets the application version in MIP all components have to fullfill.
        /// </summary>
        /// <value>The application version.</value>
        ApplicationVersion ApplicationVersion { get; }

        /// <summary>
        /// Gets the back end version and information.
        /// </summary>
        /// <value>The information.</value>
        BackEndInformation Information { get; }

        /// <summary>
        /// Creates a platform container.
        /// </summary>
        /// <returns>A container</returns>
        IContainer CreatePlatformContainer();

        /// <summary>
        /// Creates the specified product.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <returns>A product container</returns>
        IContainer Create(string product);


        /// <summary>
        /// Gets the instument communication window.
        /// </summary>
        /// <param name="serial">The serial.</param>
        /// <returns></returns>
        void GetInstumentCommunicationWindow(string serial);
    }
}
