/*
 * Instrument states numbered 0 to 11 in declaration order; NotConnected is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum InstrumentState
	{
		NotConnected,
		Connected,
		Initialized,
		HandshakeFailed,
		StartupChecksFailed,
		Busy,
		UsbConnectFailed,
		Error,
		NotSupported,
		UserControl,
		Locked,
		Snapshot
	}
}
