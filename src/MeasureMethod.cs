/*
 * Single measurement method, numbered 0 to 12; unlike the flags enum MeasurementMethods, a value
 * names exactly one method.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum MeasureMethod
	{
		FluorometricAbovePlate,
		FluorometricBelowPlate,
		Photometric,
		LuminometricUsingLuminoOptics,
		LuminometricUsingFluoroEmissionOptics,
		Polarisation,
		TRF_AbovePlate,
		TRF_BelowPlate,
		TRF_UsingLuminoOptics,
		TRFDecay_AbovePlate,
		TRFDecay_BelowPlate,
		AlphaScreen,
		TRFDecay_UsingLuminoOptics
	}
}
