/*
 * Reviewed is 1 and Approved 2, so the default value 0 matches no member.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum SignatureType
	{
		Reviewed = 1,
		Approved
	}
}
