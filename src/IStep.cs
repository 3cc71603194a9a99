/*
 * Gives a step a settable Step parent and an integer order number.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public interface IStep
	{
		Step Parent { get; set; }

		int OrderNumber { get; set; }
	}
}
