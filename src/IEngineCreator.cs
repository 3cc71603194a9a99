namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Creator for IExecutionEngine
    /// </summary>
    /// <remarks>Injected</remarks>
    public interface IEngineCreator
    {        
        /// <summary>
        /// Creates the instrument connection.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="commProtocol">The communication protocol.</param>
        /// <param name="generateInstrumentCommunicationsLog">Flag to indicate whether we must generate instrument log or not</param>
        /// <returns>The Instrument Connection</returns>
        IExecutionEngine Create(string product, string serialNumber, string commProtocol = "", bool generateInstrumentCommunicationsLog = false);
    }
}
