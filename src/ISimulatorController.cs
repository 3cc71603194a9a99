/*
 * Sets measurement values and integer status codes, the latter either now or for the next command.
 */
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
	public interface ISimulatorController
	{
		void SetMeasurementResults(IEnumerable<double> values);

		void SetStatus(int statusCode);

		void SetNextCommandStatus(int statusCode);
	}
}
