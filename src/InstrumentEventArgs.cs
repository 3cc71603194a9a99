/*
 * Event payloads for instrument information updates and for the outcome of saving instruments,
 * including a byte hash of the saved file.
 */
using System;
#pragma warning disable 1591

namespace Brimerel.MIP.Platform.Domain
{
    public class InstrumentInfoEventArgs:EventArgs
    {
        public InstrumentInfo Instrument { get; set; }

        public int Info { get; set; }
    }

    public class InstrumentsSavedEventArgs:EventArgs
    {
        public Boolean Success { get; set; }
        public Byte[] FileHash { get; set; }
    }
}
