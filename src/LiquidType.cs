/*
 * Has only NotDefined = 0, which is also the type's default value.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum LiquidType
	{
		NotDefined = 0
	}
}
