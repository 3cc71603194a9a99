/*
 * Gives derived entities identity-based equality. Two instances are equal when they are the same
 * object, or when both carry the same non-empty Id and one's runtime type is assignable from the
 * other's.
 */
using System;
using Brimerel.MIP.Platform.Domain.Models;

namespace Brimerel.MIP.Platform.Domain
{
    public abstract class Entity : IEntity, IEquatable<Entity>
    {
        protected Entity()
        { }

        public Guid Id { get; set; }

        public bool Equals(Entity other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // An entity whose Id is still the empty Guid matches only itself, through the
            // reference check above.
            if (Id == new Guid() || other.Id == new Guid())
                return false;

            if (!((GetType().IsAssignableFrom(other.GetType())) || (other.GetType().IsAssignableFrom(GetType()))))
            {
                return false;
            }

            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return Equals(obj as Entity);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
