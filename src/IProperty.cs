/*
 * Named, typed property with a string form, exportable into an audit-trail XML document.
 */
using System;
using System.Linq.Expressions;

namespace Brimerel.MIP.Platform.Domain
{
    public interface IProperty
    {
        String Name { get; }
        Boolean Extract { get; }
        Type ValueType { get; }
        PropertyType PropertyType { get; }
        String ValueAsString { get; }
        void ExportContent(AuditTrailXmlDocument document);
    }

    /// <summary>
    /// Covariant out T lets IProperty&lt;string&gt; serve where IProperty&lt;object&gt; is
    /// expected.
    /// </summary>
    public interface IProperty<out T> : IProperty
    {
        T Value { get; }
    }
}
