/*
 * Log levels as single bits that combine with OR, so Warning | Error is 0xC.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
	[Flags]
	public enum LogLevel
	{
		Debug = 0x1,
		Info = 0x2,
		Warning = 0x4,
		Error = 0x8,
		Instrument = 0x10
	}
}
