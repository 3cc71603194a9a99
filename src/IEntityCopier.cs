namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface for entity copier.
    /// </summary>
    public interface IEntityCopier
    {
        /// <summary>
        /// Copies the specified entity into the new object.
        /// </summary>
        /// <typeparam name="T">The type of the entity.</typeparam>
        /// <param name="entity">The entity.</param>
        /// <returns>New copy of the original</returns>
        T Copy<T>(T entity) where T : Entity;
    }
}
