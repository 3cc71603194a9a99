using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface for extended entity, has all the properties of base entity along with extractor and differ functionalities.
    /// Base interface for different types of entities e.g Session, Instrument e.t.c
    /// </summary>
    public interface IExtendedEntity
    {
        /// <summary>
        /// Id of the entity.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        /// <value>
        /// The name of the entity. For Instrument its size of the instrument.
        /// </value>
        string Name { get; }
        
        /// <summary>
        /// Extracts the properties of the instance based upon the session filters
        /// </summary>
        /// <returns>Collection of extracted properties.</returns>
        IList<IProperty> Extract();

        /// <summary>
        /// Creates difference from the current instance to the other entity instance.
        /// </summary>
        /// <param name="other">The other entity.</param>
        /// <returns>Collection of properties with differences.</returns>
        IList<IDiffProperty> Diff(IExtendedEntity other);
    }

    /// <summary>
    /// Generic interface for extended entity 
    /// </summary>
    public interface IExtendedEntity<in T> : IExtendedEntity
    {
        /// <summary>
        /// Generates differences by comparing internal fields with corresponding fields of an entity
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>Collection of differences.</returns>
        IList<IDiffProperty> EntityDiff(T other);
    }
}
