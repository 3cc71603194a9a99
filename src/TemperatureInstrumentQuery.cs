namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Queries temperature from connected instrument.
    /// </summary>
    public class TemperatureInstrumentQuery : InstrumentQuery<InstrumentQueryReply>
    {
        /// <summary>
        /// Plate template type.
        /// </summary>
        private readonly PlateTemplateType _plateTemplateType;

        /// <summary>
        /// Initializes a new instance of the TemperatureInstrumentQuery class.
        /// </summary>
        /// <param name="plateTemplateType">Plate template type.</param>
        public TemperatureInstrumentQuery(PlateTemplateType plateTemplateType)
            : base(InstrumentAsyncProcedures.GetTemperature)
        {
            _plateTemplateType = plateTemplateType;
        }

        /// <summary>
        /// Process incoming response to provide data.
        /// </summary>
        /// <param name="sender">Sender event.</param>
        /// <param name="e">Engine arguments.</param>
        protected override void Engine_NewResponse(object sender, ResponseEventArgs e)
        {
            // Only temperature responses that carry data are used. Anything arriving before
            // Started has created Reply is dropped.
            if (e.Response.CommandType == CommandType.Temperature && e.Response.HasData)
            {
                if (this.Reply != null)
                {
                    // The plate type chooses which sensor to read: a cuvette plate reads the
                    // cuvette temperature, and any other plate reads the incubator.
                    Reply.Data = _plateTemplateType == PlateTemplateType.Cuvette ? e.Response.CuvetteTemperature : e.Response.IncubatorTemperature;
                    Reply.IsDataSet = true;
                    CanContinue();
                }
            }
        }

        /// <summary>
        /// Handle any error coming from engine and re report them as messages.
        /// </summary>
        /// <param name="sender">Sender event.</param>
        /// <param name="e">Instrument procedure event.</param>
        protected override void _engine_InstrumentProcedure(object sender, InstrumentProcedureEventArgs e)
        {
            if (e.Procedure == InstrumentAsyncProcedures.GetTemperature)
            {
                switch (e.Status)
                {
                    case InstrumentProcedureStatus.Started:
                        // Reply is created only when Started is reported. A completion or failure
                        // without Started would dereference a null Reply.
                        Reply = new InstrumentQueryReply();
                        break;
                    case InstrumentProcedureStatus.CompletedSuccessfully:
                        Reply.Success = true;
                        // Success alone does not release the waiter. CanContinue also needs the
                        // data to be set, so whichever of the two arrives last releases it.
                        CanContinue();
                        break;
                    case InstrumentProcedureStatus.Failed:
                        Reply.Success = false;
                        Reply.Messages = e.Messages;
                        // A failure still waits for data before releasing, so without a
                        // temperature response the caller is released only by the 5 second limit
                        // in the base class.
                        CanContinue();
                        break;
                }
            }
        }

        /// <summary>
        /// Check a value has been assigned to Reply.Success, then allow waiting thread to continue.
        /// </summary>
        private void CanContinue()
        {
            // Both conditions are required, data present and a known outcome, so the events can
            // arrive in either order.
            if (Reply.IsDataSet)
            {
                if (Reply.Success.HasValue)
                {
                    this.Are.Set();
                }
            }
        }
    }
}
