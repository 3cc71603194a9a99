namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Pre execution procedure.
    /// </summary>
    public class PreExecutionCheckProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Initializes a new instance of the PreExecutionCheckProcedure class.
        /// </summary>
        /// <param name="preExecutionCheckRequest">Preexecuction check request.</param>
        public PreExecutionCheckProcedure(PreExecutionCheckRequest preExecutionCheckRequest)
        {
            // The request is stored by reference and no null check is made. Procedure is fixed to
            // PreExecutionCheckRequest regardless of the request's contents.
            Request = preExecutionCheckRequest;
            Procedure = InstrumentAsyncProcedures.PreExecutionCheckRequest;
        }

        /// <summary>
        /// Gets instrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get; private set; }

        /// <summary>
        /// Gets or sets preexecution check request.
        /// </summary>
        public PreExecutionCheckRequest Request { get; set; }
    }
}
