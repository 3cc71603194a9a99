using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Procedure used for priming dispensers.
    /// </summary>
    public class PrimeProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Initializes a new instance of the PrimeProcedure class.
        /// </summary>
        /// <param name="dispenserParameters">Dispenser parameter dictionary, with key = dispenser index and volume value.</param>
        /// <param name="speed">Priming speed.</param>
        public PrimeProcedure(IDictionary<uint, uint> dispenserParameters, DispensingSpeedSelection speed)
        {
            Procedure = InstrumentAsyncProcedures.Prime;
            // This makes a defensive copy, keyed by dispenser index with the volume as the value.
            // A null argument throws ArgumentNullException, and an empty dictionary primes no
            // dispensers.
            DispenserParameters = new Dictionary<uint, uint>(dispenserParameters);
            Speed = speed;
        }

        /// <summary>
        /// Gets instrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get; private set; }

        /// <summary>
        /// Gets dispenser parameters, with key = dispenser index and volume value.
        /// </summary>
        public IDictionary<uint, uint> DispenserParameters { get; private set; }

        /// <summary>
        /// Gets priming speed.
        /// </summary>
        public DispensingSpeedSelection Speed { get; private set; }
    }
}
