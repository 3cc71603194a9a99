namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Entity valued property interface.
    /// </summary>
    public interface IEntityProperty
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Return value as an entity.
        /// </summary>
        IExtendedEntity EntityValue { get; }
    }
}
