namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Extra data update procedure.
    /// </summary>
    public class ExtraDataUpdateProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Initializes a new instance of the ExtraDataUpdateProcedure class to
        /// update power save data.
        /// </summary>
        /// <param name="powerSave">Power save information.</param>
        public ExtraDataUpdateProcedure(PowerSave powerSave)
        {
            // Each constructor sets only the fields for its own Procedure kind, and the others
            // keep their defaults. A reader should look at Procedure first to know which field is
            // meaningful.
            PowerSave = powerSave;
            Procedure = InstrumentAsyncProcedures.PowerSaveUpdate;
        }

        /// <summary>
        /// Initializes a new instance of the ExtraDataUpdateProcedure class to
        /// update incubator temperature data.
        /// </summary>
        /// <param name="incubatorSetTemperature">Incubator set temperature.</param>
        public ExtraDataUpdateProcedure(int incubatorSetTemperature)
        {
            // IncubatorSetTemperature is a non-nullable int, so an object built through another
            // constructor reports 0 here rather than being unset.
            IncubatorSetTemperature = incubatorSetTemperature;
            Procedure = InstrumentAsyncProcedures.IncubatorTemperatureUpdate;
        }

        /// <summary>
        /// Initializes a new instance of the ExtraDataUpdateProcedure class to
        /// update gas control data.
        /// </summary>
        /// <param name="oxygenLevel">Oxygen level -1 being it should not be updated.</param>
        /// <param name="carbonDioxideLevel">Carbon dioxide level -1 being it should not
        /// be updated.</param>
        public ExtraDataUpdateProcedure(int? oxygenLevel, int? carbonDioxideLevel)
        {
            // Both levels are nullable. The documented meaning of -1 as not updated applies to the
            // values passed in, and null is stored just as given, since no conversion is made
            // here.
            GasControlOxygenLevel = oxygenLevel;
            GasControlCarbonDioxideLevel = carbonDioxideLevel;
            Procedure = InstrumentAsyncProcedures.GasControlParameterUpdate;
        }

        /// <summary>
        /// Initializes a new instance of the ExtraDataUpdateProcedure class to
        /// update dispenser auto prime value.
        /// </summary>
        /// <param name="autoPrimeSetting">Auto prime volume.</param>
        public ExtraDataUpdateProcedure(AutoPrimeVolume autoPrimeSetting)
        {
            // The value is stored by reference and Procedure is fixed to DispenserVolumeUpdate.
            AutoPrimeSetting = autoPrimeSetting;
            Procedure = InstrumentAsyncProcedures.DispenserVolumeUpdate;
        }

        /// <summary>
        /// Gets instrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get; private set; }

        /// <summary>
        /// Gets or sets power save data.
        /// </summary>
        public PowerSave PowerSave { get; set; }

        /// <summary>
        /// Gets or sets incubator set temperature value.
        /// </summary>
        public int IncubatorSetTemperature { get; set; }

        /// <summary>
        /// Gets or sets oxygen level.
        /// </summary>
        public int? GasControlOxygenLevel { get; set; }

        /// <summary>
        /// Gets or sets carbon dioxide level.
        /// </summary>
        public int? GasControlCarbonDioxideLevel { get; set; }

        /// <summary>
        /// Gets or sets auto prime value.
        /// </summary>
        public AutoPrimeVolume AutoPrimeSetting { get; set; }
    }
}
