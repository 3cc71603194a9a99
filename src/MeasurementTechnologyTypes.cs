/*
 * Bit flags, one per monochromator or filter variant of each technology, combined with OR;
 * PhotometricMonochromator | PhotometricFilter is 0x3.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
	[Flags]
	public enum MeasurementTechnologyTypes
	{
		None = 0x0,
		PhotometricMonochromator = 0x1,
		PhotometricFilter = 0x2,
		FluorometricExcitationMonochromator = 0x4,
		FluorometricExcitationFilter = 0x8,
		FluorometricEmissionMonochromator = 0x10,
		FluorometricEmissionFilter = 0x20,
		LuminometricMonochromator = 0x40,
		LuminometricFilter = 0x80,
		TRFExcitationMonochromator = 0x100,
		TRFExcitationFilter = 0x200,
		TRFEmissionMonochromator = 0x400,
		TRFEmissionFilter = 0x800,
		AlphaMonochromator = 0x1000,
		AlphaFilter = 0x2000,
		FPolarisationExcitationMonochromator = 0x4000,
		FPolarisationExcitationFilter = 0x8000,
		FPolarisationEmissionMonochromator = 0x10000,
		/// <summary>
		/// The highest bit in use is 0x20000, so all eighteen flags together make 0x3FFFF.
		/// </summary>
		FPolarisationEmissionFilter = 0x20000
	}
}
