/*
 * Settable record with a Guid id, a nullable PauseTime, a message and five boolean flags.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
	public interface IUserActionPackage
	{
		Guid Id { get; set; }

		TimeSpan? PauseTime { get; set; }

		bool TimeExpired { get; set; }

		bool TimeExpiredOrUserAction { get; set; }

		bool UserAction { get; set; }

		string Message { get; set; }

		bool Continue { get; set; }

		bool AddEntryToRunLog { get; set; }
	}
}
