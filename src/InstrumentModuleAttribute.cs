using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Instrument module attributes.
    /// </summary>
    /// <remarks>
    /// <para><b>Name</b></para>
    /// <list type="bullet">
    /// <item>FreeRamHeap (FreeRamHeap&lt;Value&gt;FreeRamHeap),</item>
    /// <item>HardwareTestMode (True&lt;Value&gt;true&lt;/Value&gt;, False&lt;Value&gt;false&lt;/Value&gt;),</item>
    /// <item>InstrumentBoardSerialNumber,</item>
    /// <item>InstrumentVersion (InstrumentVersion&lt;Value&gt;Simulator&lt;/Value&gt;),</item>
    /// <item>LicensingMode (None if Octet),</item>
    /// <item>ProtocolVersion (ProtocolVersion&lt;Value&gt;ProtocolVersion),</item>
    /// <item>RampType (Linear&lt;Value&gt;Linear&lt;/Value&gt;),</item>
    /// <item>TipsVolume (TipsVolume&lt;Value&gt;TipsVolume&lt;/Value&gt;),</item>
    /// <item>TipType (TipType&lt;Value&gt;TipType&lt;/Value&gt;).</item>
    /// </list>
    /// <para><b>Module</b></para>
    /// <list type="bullet">
    /// <item>DetectorAttribute,</item>
    /// <item>FPGAVersion,</item>
    /// <item>InjectorAttribute,</item>
    /// <item>ManufacturerCode,</item>
    /// <item>RotorPresent (&lt;Module&gt;1&lt;/Module&gt;),</item>
    /// <item>TemperatureAttribute,</item>
    /// <item>VelocityCalibratorAttribute.</item>
    /// </list>
    /// </remarks>
    public class InstrumentModuleAttribute : Entity, IExtendedEntity<InstrumentModuleAttribute>
    {
        /// <summary>
        /// Name of the instrument attribute.
        /// </summary>
        /// <value>
        /// See class remarks section.
        /// </value>
        public String Name { get; set; }

        /// <summary>
        /// Vaue to be stored of the instrument attributes.
        /// </summary>
        public String Value { get; set; }

        /// <summary>
        /// Extracts this instance.
        /// </summary>
        /// <returns>
        /// Returns Properties of The InstrumentModuleAttribute Entity.
        /// </returns>
        public IList<IProperty> Extract()
        {
            // Only Value is extracted; Name is left out here but compared in EntityDiff.
            return new List<IProperty>
                        {
                            Property.Create("Value", Value)
                        };
        }

        /// <summary>
        /// Generates a list of the differences between this instance and the instance of the base clase's interface.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>
        /// Returns a list of properties which differ.
        /// </returns>
        public virtual IList<IDiffProperty> Diff (IExtendedEntity other)
        {
            // Null is allowed through, and any type other than InstrumentModuleAttribute is
            // rejected before the cast.
            if (other != null && !(other is InstrumentModuleAttribute))
            {
                throw new ArgumentException (string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(InstrumentModuleAttribute).Name), "other");
            }

            return EntityDiff(other as InstrumentModuleAttribute);
        }

        /// <summary>
        /// Generates a list of the differences between this instance and another of <see cref="InstrumentModuleAttribute"/>.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>
        /// Returns a list of properties which differ.
        /// </returns>
        public IList<IDiffProperty> EntityDiff(InstrumentModuleAttribute other)
        {
            // Unlike InstrumentModule, a null other gives an empty list here, because this type
            // has no collections to report.
            var list = new RejectNullList();
            if (other != null)
            {
                list.Add(DiffProperty.Create("Id", Id, other.Id));
                // Name is compared even though Extract does not list it, so renaming an attribute
                // shows up only in the diff.
                list.Add(DiffProperty.Create("Name", Name, other.Name));
                list.Add(DiffProperty.Create("Value", Value, other.Value));
            }
            return list;
        }
    }
}
