using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface which covers the actions of all facades.
    /// </summary>
    public interface IFacadeFactory : IDisposable
    {
        #region Methods

        /// <summary>
        /// Disposes the facade.
        /// </summary>
        /// <param name="facade">The facade.</param>
        void DisposeFacade(IFacade facade);

        /// <summary>
        /// Gets the login facade.
        /// </summary>
        /// <returns>The LoginFacade</returns>
        ILoginFacade GetLoginFacade();

        /// <summary>
        /// Gets the session browser facade.
        /// </summary>
        /// <returns>SessionBrowserFacade</returns>
        ISessionBrowserFacade GetSessionBrowserFacade();

        /// <summary>
        /// Gets the settings facade.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <returns>SettingsFacade</returns>
        ISettingsFacade GetSettingsFacade(string productId = "");
        
        /// <summary>
        /// Gets the instrument facade.
        /// </summary>
        /// <returns>InstrumentFacade</returns>
        IInstrumentFacade GetInstrumentFacade();

        /// <summary>
        /// Gets the session facade.
        /// </summary>
        /// <returns>SessionFacade</returns>
        ISessionFacade GetSessionFacade();

        /// <summary>
        /// Gets the session facade for the specified product.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <returns>SessionFacade</returns>
        ISessionFacade GetSessionFacade(string product);

        /// <summary>
        /// Gets the session facade.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <returns>ExecutionFacade</returns>
        IExecutionFacade GetExecutionFacade(string product);
        #endregion
    }
}
