/*
 * Save modes numbered 0 to 3; Append is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum SaveOptions
	{
		Append,
		OverWrite,
		UniqueName,
		AutoLoading
	}
}
