namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// An instrument procedure to be executed on the instrument.
    /// </summary>
    public interface IInstrumentProcedure
    {
        /// <summary>
        /// Gets the procedure.
        /// </summary>
        InstrumentAsyncProcedures Procedure { get; }
    }
}
