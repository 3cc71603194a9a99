/*
 * Carrier types with explicit values 0x0, 0x7f and 0xff; the enum is not marked as flags.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum PlateCarrierType
	{
		Undefined = 0x0,
		Robotic = 0x7f,
		Universal = 0xff
	}
}
