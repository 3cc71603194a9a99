/*
 * Compatibility outcome; Supported is first and therefore the default value.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum InstrumentCompatibility
	{
		Supported,
		NotSupported,
		UpdateRequired
	}
}
