using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Procedure used to set dispenser speed.
    /// </summary>
    public class SetDispenserSpeedProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Initializes a new instance of the SetDispenserSpeedProcedure class.
        /// </summary>
        /// <param name="dispensers">Dispensers list.</param>
        /// <param name="speed">Speed.</param>
        public SetDispenserSpeedProcedure(IEnumerable<uint> dispensers, DispensingSpeedSelection speed)
        {
            Procedure = InstrumentAsyncProcedures.SetDispenserSpeed;
            // This copies the caller's sequence, so later changes to it do not affect the
            // procedure. A null dispensers argument throws ArgumentNullException.
            Dispensers = new List<uint>(dispensers);
            Speed = speed;
        }

        /// <summary>
        /// Gets instrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get; private set; }

        /// <summary>
        /// Gets dispenser list.
        /// </summary>
        public IList<uint> Dispensers { get; private set; }

        /// <summary>
        /// Gets speed.
        /// </summary>
        public DispensingSpeedSelection Speed { get; private set; }
    }
}
