using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Container for a property of an entity to use by the audit trail.
    /// </summary>
    /// <typeparam name="T">Property type.</typeparam>
    public abstract class Property<T> : IProperty<T>
    {
        /// <summary>
        /// A name that is null, empty or only whitespace is rejected, so every property written to
        /// the report has a readable name.
        /// </summary>
        protected Property(string name, T value, bool extract)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("name");
            }

            Name = name;
            Extract = extract;
            // This is taken from the generic argument rather than from the runtime value, so it is
            // still set when the value is null.
            ValueType = typeof (T);
            Value = value;
        }

        /// <summary>
        /// Gets the property name.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether it represents a collection or entity that must be extracted or not.
        /// </summary>
        public bool Extract
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Gets the property type.
        /// </summary>
        public Type ValueType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        public T Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the property value as a string.
        /// </summary>
        public string ValueAsString
        {
            get { return ConverToString(Value); }
        }



        /// <summary>
        /// Gets the property type.
        /// </summary>
        public abstract PropertyType PropertyType { get; }



        /// <summary>
        /// Converts the property value to a string.
        /// </summary>
        /// <param name="value">the value to convert.</param>
        /// <returns>The converted value.</returns>
        protected virtual string ConverToString(T value)
        {
            return Property.ValueAsString(value);
        }



        /// <summary>
        /// Exports the property to the report document.
        /// </summary>
        /// <param name="document">The report document.</param>
        public abstract void ExportContent(AuditTrailXmlDocument document);
    }
}
