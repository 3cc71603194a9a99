namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface has old value as entity.
    /// </summary>
    public interface IEntityDiffProperty : IEntityProperty
    {
        /// <summary>
        /// Gets the old value as string.value.
        /// </summary>
        /// <value>
        /// The old value as string.
        /// </value>
        string OldValueAsString { get; }

        /// <summary>
        /// Return old value as entity.
        /// </summary>
        IExtendedEntity OldEntityValue { get; }
    }
}
