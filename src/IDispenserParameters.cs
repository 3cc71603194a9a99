using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Dispenser parameter to be stored in the back end samples database and read in the execution stations for reference
    /// </summary>
    public interface IDispenserParameters
    {
        /// <summary>
        /// This is a free-to-modify name, used for presentation
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the dispenser position
        /// </summary>
        uint Dispenser { get; }

        /// <summary>
        /// Gets the slope of the speed value change during acceleration/deceleration
        /// </summary>
        uint Slope { get; }

        /// <summary>
        /// Gets the speed that a plunger stage is set to accelerate from when it starts to move
        /// </summary>
        uint StartSpeed { get; }

        /// <summary>
        /// Gets the speed that a plunger stage is set to accelerate to when it starts to move
        /// </summary>
        uint TopSpeed { get; }

        /// <summary>
        /// Gets the speed of the syringe plunger at which the aspiration is done
        /// </summary>
        uint AspirateSpeed { get; }

        /// <summary>
        /// Gets the speed that a plunger stage is set to decelerate from before stopping
        /// </summary>
        uint CutOffSpeed { get; }

        /// <summary>
        /// Gets the size of the syringe used by this dispenser
        /// </summary>
        uint SyringeSize { get; }

        /// <summary>
        /// Gets the valve position that dispenser usually has.
        /// </summary>
        InstrumentTipPosition TipPosition { get; }

        /// <summary>
        /// Gets the pull back volume of filling when dispensing.
        /// </summary>
        uint PullBackVolume { get; }

        /// <summary>
        /// Gets the tip 3 way valve position of the dispenser.
        /// </summary>
        uint TipType { get; }

        /// <summary>
        /// Gets when the dispenser parameters are set.
        /// </summary>
        DateTime WhenSet { get; }
    }
}
