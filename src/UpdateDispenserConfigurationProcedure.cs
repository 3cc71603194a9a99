using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Procedure to update dispenser configuration.
    /// </summary>
    public class UpdateDispenserConfigurationProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Dispenser configurations.
        /// </summary>
        private List<DispenserConfigurations> _configurations = new List<DispenserConfigurations>();

        /// <summary>
        /// Initializes a new instance of the UpdateDispenserConfigurationProcedure class.
        /// </summary>
        public UpdateDispenserConfigurationProcedure()
        {
            // The procedure kind is NonVolatileParameterUpdate, not a dispenser-specific value.
            Procedure = InstrumentAsyncProcedures.NonVolatileParameterUpdate;
        }

        /// <summary>
        /// Gets instrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get; private set; }

        /// <summary>
        /// Gets configurations.
        /// </summary>
        public List<DispenserConfigurations> Configurations 
        {
            get
            {
                // This exposes the mutable backing list, so callers can add or remove entries
                // without going through AddDispenserConfigurationProcedure.
                return _configurations;
            }
        }

        /// <summary>
        /// Add dispenser configuration.
        /// </summary>
        /// <param name="dispenser">Dispenser.</param>
        /// <param name="setSyringeSize">Set syringer size.</param>
        /// <param name="syringeSize">Syringe size.</param>
        /// <param name="setTipType">Set tip type.</param>
        /// <param name="tipType">Tip type.</param>
        /// <param name="setPullbackVolume">Set pull back volume.</param>
        /// <param name="pullbackVolume">Pull back volume.</param>
        public void AddDispenserConfigurationProcedure(uint dispenser, bool setSyringeSize, uint syringeSize, bool setTipType, uint tipType, bool setPullbackVolume, uint pullbackVolume)
        {
            // Each Set flag says whether its paired value should be applied. A value whose flag is
            // false is still stored but is meant to be ignored. Repeated entries for the same
            // dispenser are all kept.
            _configurations.Add(new DispenserConfigurations()
            {
                Dispenser = dispenser,
                SetSyringeSize = setSyringeSize,
                SyringeSize = syringeSize,
                SetTipType = setTipType,
                TipType = tipType,
                SetPullbackVolume = setPullbackVolume,
                PullbackVolume = pullbackVolume
            });
        }
    }
}
