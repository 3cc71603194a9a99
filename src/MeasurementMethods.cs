/*
 * Bit flags for sets of measurement methods, so several can be held at once;
 * FluorometricAbovePlateMeasurement | PhotometricMeasurement is 0x3.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
	[Flags]
	public enum MeasurementMethods
	{
		/// <summary>
		/// HasFlag(None) is true for every value, since None is 0.
		/// </summary>
		None = 0x0,
		FluorometricAbovePlateMeasurement = 0x1,
		PhotometricMeasurement = 0x2,
		TRFAbovePlate = 0x4,
		TRFDecayAbovePlate = 0x8,
		FluorometricBelowPlate = 0x10,
		LuminometricLuminoOptics = 0x20,
		LuminometricEmissionOptics = 0x40,
		Polarisation = 0x80,
		TRFBelowPlate = 0x100,
		TRFDecayBelowPlate = 0x200,
		TRFUsingLuminoOptics = 0x400,
		Alpha = 0x800
	}
}
