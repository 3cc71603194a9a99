/*
 * Tip positions numbered 0 to 7; NoneOfTheDispensingPositions is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum InstrumentTipPosition
	{
		NoneOfTheDispensingPositions,
		F1,
		L1,
		L2,
		UnKnown,
		SensorOff_Defaulting_F1,
		SensorOff_Defaulting_L1,
		SensorOff_Defaulting_L2
	}
}
