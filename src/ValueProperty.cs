namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Container of a value property for the audit trail purposes.
    /// </summary>
    /// <typeparam name="T">Property type.</typeparam>
    public class ValueProperty<T> : Property<T>
    {
        public ValueProperty(string name, T value)
            : base(name, value, false)
        { }



        /// <summary>
        /// Gets the property type.
        /// </summary>
        public override PropertyType PropertyType
        {
            get { return PropertyType.Value; }
        }



        /// <summary>
        /// Export the property to the report document.
        /// </summary>
        /// <param name="document">The report document.</param>
        public override void ExportContent(AuditTrailXmlDocument document)
        {
            document.WriteProperty((IProperty)this);
        }
    }
}
