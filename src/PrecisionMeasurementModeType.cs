/*
 * Explicit values 0 to 2; NotSupported is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum PrecisionMeasurementModeType
	{
		NotSupported = 0,
		Precision = 1,
		Normal = 2
	}
}
