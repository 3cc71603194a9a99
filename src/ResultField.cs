/*
 * Result fields numbered 0 to 14; Default is 0 and so also the type's default value.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum ResultField
	{
		Default,
		Blank,
		Time,
		AVG,
		SD,
		CV,
		FittedSignal,
		FittedConcentration,
		Abs,
		EDLevel,
		Reference,
		Transmittance,
		BlankedAbs,
		CorrectedAbs,
		CalculatedConcentration
	}
}
