using System;
using Brimerel.MIP.Platform.Domain;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class DispenserParameters
    /// </summary>
    public class DispenserParameters : IDispenserParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DispenserParameters"/> class.
        /// </summary>
        /// <param name="dispenser">The dispenser.</param>
        /// <param name="slope">The slope.</param>
        /// <param name="startSpeed">The start speed.</param>
        /// <param name="topSpeed">The top speed.</param>
        /// <param name="aspirateSpeed">The aspirate speed.</param>
        /// <param name="cutOffSpeed">The cut off speed.</param>
        /// <param name="syringeSize">Size of the syringe.</param>
        /// <param name="tipType">Type of the tip.</param>
        /// <param name="tipPosition">The tip position.</param>
        /// <param name="pullBackVolume">The pull back volume.</param>
        /// <param name="whenSet">The timestamp.</param>
        public DispenserParameters(uint dispenser, uint slope, uint startSpeed, uint topSpeed, uint aspirateSpeed, uint cutOffSpeed, uint syringeSize, uint tipType, InstrumentTipPosition tipPosition, uint pullBackVolume, DateTime whenSet)
        {
            // Parameters are set once here; afterwards only syringe size, tip type, pullback
            // volume and timestamp can change.
            this.Dispenser = dispenser;
            this.Slope = slope;
            this.StartSpeed = startSpeed;
            this.TopSpeed = topSpeed;
            this.AspirateSpeed = aspirateSpeed;
            this.CutOffSpeed = cutOffSpeed;
            this.SyringeSize = syringeSize;
            this.TipType = tipType;
            this.TipPosition = tipPosition;
            this.PullBackVolume = pullBackVolume;
            this.WhenSet = whenSet;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // The name is the dispenser number as text, e.g. 2 gives "2".
            get { return this.Dispenser.ToString(); }
        }

        /// <summary>
        /// Gets the dispenser.
        /// </summary>
        /// <value>
        /// The dispenser.
        /// </value>
        public uint Dispenser { get; private set; }

        /// <summary>
        /// Gets the slope.
        /// </summary>
        /// <value>
        /// The slope.
        /// </value>
        public uint Slope { get; private set; }

        /// <summary>
        /// Gets the start speed.
        /// </summary>
        /// <value>
        /// The start speed.
        /// </value>
        public uint StartSpeed { get; private set; }

        /// <summary>
        /// Gets the top speed.
        /// </summary>
        /// <value>
        /// The top speed.
        /// </value>
        public uint TopSpeed { get; private set; }

        /// <summary>
        /// Gets the aspirate speed.
        /// </summary>
        /// <value>
        /// The aspirate speed.
        /// </value>
        public uint AspirateSpeed { get; private set; }

        /// <summary>
        /// Gets the cut off speed.
        /// </summary>
        /// <value>
        /// The cut off speed.
        /// </value>
        public uint CutOffSpeed { get; private set; }

        /// <summary>
        /// Gets the size of the syringe.
        /// </summary>
        /// <value>
        /// The size of the syringe.
        /// </value>
        public uint SyringeSize { get; private set; }

        /// <summary>
        /// Gets the type of the tip.
        /// </summary>
        /// <value>
        /// The type of the tip.
        /// </value>
        public uint TipType { get; private set; }

        /// <summary>
        /// Gets the tip position.
        /// </summary>
        /// <value>
        /// The tip position.
        /// </value>
        public InstrumentTipPosition TipPosition { get; private set; }

        /// <summary>
        /// Gets the pull back volume.
        /// </summary>
        /// <value>
        /// The pull back volume.
        /// </value>
        public uint PullBackVolume { get; private set; }

        /// <summary>
        /// Gets when set the parameters.
        /// </summary>
        /// <value>
        /// The time of instrument setting the parameters.
        /// </value>
        public DateTime WhenSet { get; private set; }

        /// <summary>
        /// Sets the size of the syringe.
        /// </summary>
        /// <param name="syringeSize">Size of the syringe.</param>
        public void SetSyringeSize(uint syringeSize)
        {
            // WhenSet is not updated here; call SetTimeStamp too if the time must follow the
            // change.
            this.SyringeSize = syringeSize;
        }

        /// <summary>
        /// Sets the type of the tip.
        /// </summary>
        /// <param name="tipType">Type of the tip.</param>
        public void SetTipType(uint tipType)
        {
            // WhenSet is not updated here.
            this.TipType = tipType;
        }

        /// <summary>
        /// Sets the pullback volume.
        /// </summary>
        /// <param name="pullbackVolume">The pullback volume.</param>
        public void SetPullbackVolume(uint pullbackVolume)
        {
            // WhenSet is not updated here.
            this.PullBackVolume = pullbackVolume;
        }

        /// <summary>
        /// Only this and the constructor set WhenSet.
        /// </summary>
        public void SetTimeStamp(DateTime stamp)
        {
            this.WhenSet = stamp;
        }
    }
}
