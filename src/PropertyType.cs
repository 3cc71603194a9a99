/*
 * Kinds of property: a plain value, an entity or an entity list; Value is the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum PropertyType
	{
		Value,
		Entity,
		EntityList
	}
}
