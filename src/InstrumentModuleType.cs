/*
 * Kinds of instrument module, numbered 0 to 5 in declaration order.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum InstrumentModuleType
	{
		Incubator,
		PlateChamber,
		CuvetteChamber,
		Dispenser,
		GasControlUnit,
		MeasurementModule
	}
}
