namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface for getting the error message
    /// </summary>
    public interface IErrorProvider
    {
        /// <summary>
        /// Gets the error message for the given information
        /// </summary>
        /// <param name="errorCode">Error code Is set by Firmware</param>
        /// <param name="isError">is the code is set with an error bit</param>
        /// <param name="isWarning">is the code is set with a warning bit</param>
        /// <param name="productName">Name of the product.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="prefix">Wheter the code whould be with prefix like Err:45</param>
        /// <param name="customMessage">Any custom message on top of generic message</param>
        /// <returns>Error message to be printed</returns>
        string GetErrorMessage(int errorCode, bool isError, bool isWarning, string productName, string serialNumber, bool prefix = true, string customMessage = "");
    }
}
