/*
 * Single settable flag recording whether signatures were verified.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public interface ISignaturesVerified
	{
		bool Verified { get; set; }
	}
}
