using System;

namespace Brimerel.MIP.Platform.Domain.Models
{
    /// <summary>
    /// Represents domain entity
    /// </summary>
    public interface IEntity
    {
        /// <summary>
        /// Gets or sets the entity identifier
        /// </summary>
        Guid Id { get; set; }
    }
}
