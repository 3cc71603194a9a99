namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Dispenser configuration.
    /// </summary>
    public class DispenserConfigurations
    {
        /// <summary>
        /// Gets or sets dispenser.
        /// </summary>
        public uint Dispenser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether configuration should set syringe size.
        /// </summary>
        public bool SetSyringeSize { get; set; }
        
        /// <summary>
        /// Gets or sets syringe size value.
        /// </summary>
        public uint SyringeSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether configuration should set tip type.
        /// </summary>
        public bool SetTipType { get; set; }

        /// <summary>
        /// Gets or sets tip type.
        /// </summary>
        public uint TipType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether configuration should set pull back volume.
        /// </summary>
        public bool SetPullbackVolume { get; set; }

        /// <summary>
        /// Gets or sets pull back volume.
        /// </summary>
        public uint PullbackVolume { get; set; }
    }
}
