/*
 * Defines the small value sets that the command classes use: plate bottom shapes, beam types,
 * auto-prime volumes and the kinds of messages that pass to and from an instrument.
 */
namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// All enums for simple types used within the Command classes
    /// </summary>
    public enum BottomShape
    {
        F,
        C,
        U,
        V
    }

    public enum BeamType
    {
        Normal,
        Small
    }

    public enum AutoPrimeVolume
    {
        /// <summary>
        /// The numbers are set explicitly and start at 1, so no member has the default value 0, and
        /// One_by_five takes 11 instead of coming before Two_by_five.
        /// </summary>
        Two_by_five = 1,
        Three_by_five = 2,
        Four_by_five = 3,
        Five_by_five = 4,
        Five_by_ten = 5,
        Six_by_ten = 6,
        Seven_by_ten = 7,
        Eight_by_ten = 8,
        Nine_by_ten = 9,
        Ten_by_ten = 10,
        One_by_five = 11
    }

    public enum CommunicationMessageType
    {
        Unknown,
        Command,
        Response,
        ConnectionFail,
        InstrumentUsbError,
        InstrumentError,
        SimulatorClosed,
        HandshakeFailed,
        StartUpCheckFailed,
        InstrumentWarning,
        InstrumentSerialPortError

    }
}
