using System;

namespace Brimerel.MIP.Platform.Domain
{
	/// <summary>
	/// The composites must equal ORs of the single bits: 0x3 = PlateLayout|Protocol, 0xF = first
	/// four, 0x3F = all but Settings.
	/// </summary>
	[Flags]
	public enum TrackingLevelFlags
	{
		PlateLayout = 0x1,
		Protocol = 0x2,
		Instrument = 0x4,
		Results = 0x8,
		SystemIds = 0x10,
		Notes = 0x20,
		Settings = 0x40,
		PlateLayoutAndProtocol = 0x3,
		AllButNotesAndIds = 0xF,
		SessionAll = 0x3F
	}
}
