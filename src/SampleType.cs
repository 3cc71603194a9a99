/*
 * Sample roles numbered 0 to 4; Unknown is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum SampleType
	{
		Unknown,
		Control,
		Standard,
		Blank,
		Empty
	}
}
