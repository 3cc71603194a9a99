/*
 * Report sections numbered 0 to 23 in declaration order; Preface is 0 and so the default, and
 * inserting a member would renumber every later one.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum ReportType
	{
		Preface,
		General,
		StartUpInitialization,
		ErrorLog,
		MeasurementParameters,
		MeasurementParamGraphs,
		ActualMotorPosAndSteps,
		MechAndElectParameters,
		AdditionalFunctionality,
		FilterData,
		PositioningOffsets,
		ADConverterInfo,
		CurrentStepPositions,
		TemperatureADOffsetsLimits,
		DefaultPlateSettleDelays,
		ReportStatistics,
		PlateOutSensorState,
		MemoryPoolUsage,
		Temperatures,
		TemperatureControlParameters,
		SettleDelays,
		XYPositionInfo,
		GratingConstants,
		SignalLevels
	}
}
