/*
 * Information levels numbered 0 to 2; Info is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum PreExecutionInformationType
	{
		Info,
		Warning,
		Error
	}
}
