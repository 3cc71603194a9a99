namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class for instrument position procedure.
    /// </summary>
    public class PositionStepperProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Initializes a new instance of the PositionStepperProcedure class.
        /// </summary>
        /// <param name="stepper">Stepper number.</param>
        /// <param name="pos">Stepper position.</param>
        public PositionStepperProcedure(int stepper, int pos)
        {
            // The procedure kind is fixed to PositionStepper. Stepper and position are stored
            // without any range check, so validating them is left to the receiver.
            Procedure = InstrumentAsyncProcedures.PositionStepper;
            Stepper = stepper;
            Pos = pos;
        }

        /// <summary>
        /// Gets intrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get; private set; }

        /// <summary>
        /// Gets stepper.
        /// </summary>
        public int Stepper { get; private set; }

        /// <summary>
        /// Gets stepper position.
        /// </summary>
        public int Pos { get; private set; }
    }
}
