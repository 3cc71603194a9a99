using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Represents a liquid sample
    /// </summary>
    public class Liquid : ReplicateContent, IExtendedEntity<Liquid>
    {
        /// <summary>
        /// Appends ContentType and Volume after the base properties, keeping the base order first
        /// for diffing.
        /// </summary>
        public override IList<IProperty> Extract()
        {
            var properties = base.Extract();
            properties.Add(Property.Create("ContentType", ContentType));
            properties.Add(Property.Create("Volume", Volume));
            return properties;
        }

        /// <summary>
        /// Diff two entities
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            if (other != null && !(other is Liquid))
            {
                throw new ArgumentException(string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(Liquid).Name), "other");
            }
            Liquid otherObject = other as Liquid;
            return EntityDiff(otherObject);
        }

        /// <summary>
        /// The base diff is always taken, even for null other; the Liquid-only fields are added
        /// only when other is present.
        /// </summary>
        public IList<IDiffProperty> EntityDiff(Liquid other)
        {
            var list = base.EntityDiff(other);

            if (other != null)
            {
                list.Add(DiffProperty.Create("ContentType", this.ContentType, other.ContentType));
                list.Add(DiffProperty.Create("Volume", this.Volume, other.Volume));
            }

            return list;
        }

        /// <summary>
        /// Gets or sets the content type liquid.
        /// </summary>
        /// <value>The content type.</value>
        public LiquidType ContentType { get; set; }
        /// <summary>
        /// Gets or sets the volume liquid (µL).
        /// </summary>
        /// <value>The volume.</value>
        public int Volume { get; set; }
    }
}
