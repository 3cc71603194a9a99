/*
 * Single accessor through which an object hands out its ISimulatorController.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public interface ISimulatorSupport
	{
		ISimulatorController GetSimulatorController();
	}
}
