/*
 * Snapshot of one instrument's identity, state, last-seen time and latest sensor readings.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
    public class InstrumentInfo
    {
        public string SerialNumber { get; set; }

        public InstrumentType InstType { get; set; }

        public DateTime LastSeen { get; set; }

        public InstrumentState State { get; set; }

        public bool Ignored { get; set; }

        public double IncubatorTemperature { get; set; }
        
        public double CuvetteTemperature { get; set; }

        /// <summary>
        /// Unlike the temperatures, the gas levels are nullable and start as null.
        /// </summary>
        public decimal? OxygenLevel { get; set; }

        public decimal? CarbonDioxideLevel { get; set; }

        public string ExtraInfo { get; set; }
        
        public string CommProtocol { get; set; }
    }
}
