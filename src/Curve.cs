/*
 * Curve entity with name, description, axis units, instrument type id, measurement technology as
 * an int, curve type, creation date and a list of CurvePoint. Extract lists the stored values by
 * name, and Diff checks the argument type before EntityDiff compares this curve with another field
 * by field, points included.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System;
    using System.Collections.Generic;

    using Brimerel.MIP.Platform.Domain.Resources;

    public class Curve : Entity, IExtendedEntity<Curve>
    {
        public Curve()
        {
            // A new curve starts with an empty point list and CurveType.Standard.
            this.CurvePoints = new List<CurvePoint>();
            this.CurveType = CurveType.Standard;
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public string XUnit { get; set; }

        public string YUnit { get; set; }

        public Guid InstrumentTypeId { get; set; }

        public int MeasurementTechnologyType { get; set; }

        public CurveType CurveType { get; set; }

        public DateTime CreationDate { get; set; }

        public virtual List<CurvePoint> CurvePoints { get; set; }

        public IList<IProperty> Extract()
        {
            // Id is not in this list, although EntityDiff compares it.
            return new List<IProperty>
            {
                Property.Create("Name", Name),
                Property.Create("Description", Description),
                Property.Create("XUnit", XUnit),
                Property.Create("YUnit", YUnit),
                Property.Create("InstrumentTypeId", InstrumentTypeId),
                Property.Create("MeasurementTechnologyType", MeasurementTechnologyType),
                Property.Create("CurveType", CurveType),
                Property.Create("CreationDate", CreationDate),
                Property.Create("CurvePoints", CurvePoints)
            };
        }

        public IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // Null passes this check and reaches EntityDiff as null; any non-Curve argument throws
            // ArgumentException naming both types.
            if (other != null && !(other is Curve))
            {
                throw new ArgumentException(string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(Curve).Name), "other");
            }

            // A non-null argument is a Curve here, so the cast yields null only when other was
            // null.
            return this.EntityDiff(other as Curve);
        }

        public IList<IDiffProperty> EntityDiff(Curve other)
        {
            var result = new RejectNullList();

            if (other != null)
            {
                // First value is this curve's, second the other's.
                result.Add(DiffProperty.Create("Id", Id, other.Id));
                result.Add(DiffProperty.Create("Name", Name, other.Name));
                result.Add(DiffProperty.Create("Description", Description, other.Description));
                result.Add(DiffProperty.Create("XUnit", XUnit, other.XUnit));
                result.Add(DiffProperty.Create("YUnit", YUnit, other.YUnit));
                result.Add(DiffProperty.Create("InstrumentTypeId", InstrumentTypeId, other.InstrumentTypeId));
                result.Add(DiffProperty.Create("MeasurementTechnologyType", MeasurementTechnologyType, other.MeasurementTechnologyType));
                result.Add(DiffProperty.Create("CurveType", CurveType, other.CurveType));
                result.Add(DiffProperty.Create("CreationDate", CreationDate, other.CreationDate));
                result.Add(DiffProperty.Create<CurvePoint>("CurvePoints", CurvePoints, other.CurvePoints, true));

            }
            else
            {
                // Against a null curve only the point list is compared, with null as the other
                // side; scalar fields are left out.
                result.Add(DiffProperty.Create<CurvePoint>("CurvePoints", CurvePoints, null, true));
            }

            return result;
        }
    }
}
