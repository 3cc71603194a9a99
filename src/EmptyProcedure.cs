using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Procedure used to empty dispensers.
    /// </summary>
    public class EmptyProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Initializes a new instance of the EmptyProcedure class. This constructor sets change
        /// speed values as true.
        /// </summary>
        /// <param name="dispenserParameters">Dispenser parameter dictionary, with key = dispenser index and volume value.</param>
        /// <param name="speed">Speed.</param>
        public EmptyProcedure(IDictionary<uint, uint> dispenserParameters, DispensingSpeedSelection speed)
        {
            // This copies the caller's dictionary so that later edits do not leak in. This
            // overload marks the speed as one to apply.
            DispenserParameters = new Dictionary<uint, uint>(dispenserParameters);
            Speed = speed;
            ChangeSpeed = true;
        }

        /// <summary>
        /// Initializes a new instance of the EmptyProcedure class. This constructor sets change
        /// speed values as false.
        /// </summary>
        /// <param name="dispenserParameters">Dispenser parameter dictionary, with key = dispenser index and volume value.</param>
        public EmptyProcedure(IDictionary<uint, uint> dispenserParameters)
        {
            // Speed keeps its default enum value here, and ChangeSpeed set to false tells
            // consumers to ignore it.
            DispenserParameters = new Dictionary<uint, uint>(dispenserParameters);
            ChangeSpeed = false;
        }

        /// <summary>
        /// Gets instrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get { return InstrumentAsyncProcedures.Empty; } }

        /// <summary>
        /// Gets dispenser parameters, with key = dispenser index and volume value.
        /// </summary>
        public IDictionary<uint, uint> DispenserParameters { get; private set; }

        /// <summary>
        /// Gets dispensing speed.
        /// </summary>
        public DispensingSpeedSelection Speed { get; private set; }

        /// <summary>
        /// Gets a value indicating whether speed is changed.
        /// </summary>
        public bool ChangeSpeed { get; private set; }
    }
}
