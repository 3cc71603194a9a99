/*
 * Template kinds numbered 0 to 2; MicroPlate is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum PlateTemplateType
	{
		MicroPlate,
		MicroDropPlate,
		Cuvette
	}
}
