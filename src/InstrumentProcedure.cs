namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class representing an intrument procedure.
    /// </summary>
    public class InstrumentProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Initializes a new instance of the InstrumentProcedure class.
        /// </summary>
        /// <param name="procedure">Instrument procedure.</param>
        public InstrumentProcedure(InstrumentAsyncProcedures procedure)
        {
            // Only the procedure kind is carried, with no parameters, so this suits procedures the
            // engine can run from the enum value alone.
            Procedure = procedure;
        }

        /// <summary>
        /// Gets instrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get; private set; }
    }
}
