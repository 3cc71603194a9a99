/*
 * Broad technology groups with explicit values 0 to 6; None is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum MeasurementSuperTechnologyType
	{
		None = 0,
		Photometric = 1,
		Fluorometric = 2,
		FluoroPolarization = 3,
		TRF = 4,
		Lumino = 5,
		Alpha = 6
	}
}
