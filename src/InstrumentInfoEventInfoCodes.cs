/*
 * Codes are numbered from 1, so the default value 0 matches no member.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum InstrumentInfoEventInfoCodes
	{
		WebServiceScanReadyNoInstruments = 1,
		WebServiceScanReady = 2
	}
}
