using System;
namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Entity copier
    /// </summary>
	public class EntityCopier : IEntityCopier
    {
        private readonly Type[] _allKnownTypes;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityCopier"/> class.
        /// </summary>
        /// <param name="typeCatalog">The type catalog.</param>
		public EntityCopier(IDomainTypeCatalog typeCatalog)
        {
            // The known types are fetched once and reused for every clone.
            _allKnownTypes = typeCatalog.GetAllTypes();
        }

        /// <summary>
        /// Copies the specified entity.
        /// </summary>
        /// <typeparam name="T">Entity type</typeparam>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public T Copy<T>(T entity) where T: Entity
        {
            // Deep copy via serialization: every runtime type in the graph must be among the known
            // types.
            return SerializationMethods.CloneEntity(entity, _allKnownTypes);
        }
    }
}
