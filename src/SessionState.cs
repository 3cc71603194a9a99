/*
 * Bit flags with no zero member, so default(SessionState) has no name; Created | Submitted is 0x3.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
	[Flags]
	public enum SessionState
	{
		Created = 0x1,
		Submitted = 0x2,
		BeforeRunSigned = 0x4,
		AfterRunSigned = 0x8,
		Executing = 0x10,
		Executed = 0x20,
		Aborted = 0x40,
		Deleted = 0x80
	}
}
