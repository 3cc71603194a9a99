/*
 * Instrument procedures; None is first, so it has value 0 and is what
 * default(InstrumentAsyncProcedures) yields. Values follow declaration order, so inserting a
 * member shifts every later one.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum InstrumentAsyncProcedures
	{
		None,
		LuminoModuleCalibration,
		LuminoModuleAlign,
		LuminoModuleScalingFactor,
		NonVolatileParameterUpdate,
		PlateOut,
		PlateIn,
		InstrumentErrorLog,
		Reports,
		PowerSaveUpdate,
		IncubatorTemperatureUpdate,
		DispenserVolumeUpdate,
		GetTemperature,
		DefineFilters,
		Prime,
		Empty,
		Abort,
		SetDispenserSpeed,
		Wash,
		GasControlParameterUpdate,
		PreExecutionCheckRequest,
		LATModuleCalibration,
		PositionStepper,
		DefineFilterPairs
	}
}
