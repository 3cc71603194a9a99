/*
 * Start takes a product id and serial number of the same types the getters expose, SendCommand
 * takes a string, and both events carry CommunicationMessageEventArgs.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
	public interface ISimulator
	{
		event EventHandler<CommunicationMessageEventArgs> NewResponse;

		event EventHandler<CommunicationMessageEventArgs> CommunicationError;

		short ProductId { get; }

		string SerialNumber { get; }

		ISimulatorController Controller { get; }

		bool Start(short productId, string serialNumber);

		void Stop();

		bool SendCommand(string command);

		bool Abort();

		void SetProperty(string name, string value);

		string GetProperty(string name);
	}
}
