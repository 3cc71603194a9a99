/*
 * Curve point entity with a name, order number, x unit and decimal x and y values. Each coordinate
 * is stored as an integral and a fractional part; XValue and YValue combine and split them and are
 * excluded from XML and data-contract serialization, so only the parts travel there. Extract and
 * Diff cover both the combined values and the parts.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Brimerel.MIP.Platform.Domain.Resources;

    public class CurvePoint : Entity, IExtendedEntity<CurvePoint>
    {
        public string Name { get; set; }

        public int OrderNumber { get; set; }

        public string XUnit { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public decimal XValue
        {
            get
            {
                // The sum of the stored parts, so setting XValueIntegral alone to 5 while
                // XValueFraction is 0.25 reads back 5.25.
                return this.XValueIntegral + this.XValueFraction;
            }
            set
            {
                // Math.Truncate rounds toward zero, so the fraction keeps the sign: 3.25 splits
                // into 3 and 0.25, -2.75 into -2 and -0.75; decimal subtraction is exact, so the
                // sum restores the input.
                this.XValueIntegral = Math.Truncate(value);
                this.XValueFraction = value - this.XValueIntegral;
            }
        }

        public decimal XValueIntegral { get; set; }

        public decimal XValueFraction { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public decimal YValue
        {
            get
            {
                return this.YValueIntegral + this.YValueFraction;
            }
            set
            {
                // Split and restored the same way as XValue.
                this.YValueIntegral = Math.Truncate(value);
                this.YValueFraction = value - this.YValueIntegral;
            }
        }

        public decimal YValueIntegral { get; set; }

        public decimal YValueFraction { get; set; }

        public IList<IProperty> Extract()
        {
            return new List<IProperty>
            {
                Property.Create("Name", Name), 
                Property.Create("OrderNumber", OrderNumber), 
                Property.Create("XUnit", XUnit), 
                Property.Create("XValue", XValue), 
                Property.Create("XValueIntegral", XValueIntegral),
                Property.Create("XValueFraction", XValueFraction),
                Property.Create("YValue", YValue),
                Property.Create("YValueIntegral", YValueIntegral),
                Property.Create("YValueFraction", YValueFraction)
            };
        }

        public IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // Null passes; a non-null argument that is not a CurvePoint throws ArgumentException.
            if (other != null && !(other is CurvePoint))
            {
                throw new ArgumentException(string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(CurvePoint).Name), "other");
            }

            return this.EntityDiff(other as CurvePoint);
        }

        public IList<IDiffProperty> EntityDiff(CurvePoint other)
        {
            var result = new RejectNullList();

            // Against null the list stays empty, unlike Curve, which still reports its points.
            if (other != null)
            {
                // First value is this point's, second the other's.
                result.Add(DiffProperty.Create("Id", Id, other.Id));
                result.Add(DiffProperty.Create("Name", Name, other.Name));
                result.Add(DiffProperty.Create("OrderNumber", OrderNumber, other.OrderNumber));
                result.Add(DiffProperty.Create("XUnit", XUnit, other.XUnit));
                result.Add(DiffProperty.Create("XValue", XValue, other.XValue));
                result.Add(DiffProperty.Create("XValueIntegral", XValueIntegral, other.XValueIntegral));
                result.Add(DiffProperty.Create("XValueFraction", XValueFraction, other.XValueFraction));
                result.Add(DiffProperty.Create("YValue", YValue, other.YValue));
                result.Add(DiffProperty.Create("YValueIntegral", YValueIntegral, other.YValueIntegral));
                result.Add(DiffProperty.Create("YValueFraction", YValueFraction, other.YValueFraction));
            }

            return result;
        }
    }
}
