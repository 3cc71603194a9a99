using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Plate template. For example, this entity can represent 96 well plate.
    /// </summary>
    public class PlateTemplate : Entity, IExtendedEntity<PlateTemplate>
    {
        /// <summary>
        /// Gets or sets the plate adapters.
        /// </summary>
        /// <value>
        /// The plate adapters.
        /// </value>
        [XmlIgnore]
        [IgnoreDataMember]
        [ScriptIgnore]
        public virtual List<PlateAdapter> PlateAdapters { get; set; }

        /// <summary>
        /// Gets or sets the instrument types.
        /// </summary>
        /// <value>
        /// The instrument types.
        /// </value>
        public virtual List<InstrumentType> InstrumentTypes { get; set; }

        /// <summary>
        /// Gets or sets the name of the plate template.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the count of the wells in X direction.
        /// </summary>
        /// <remarks>
        /// Well dimensions have the origin in A1 top left. X is to the right, Y down.
        /// </remarks>
        /// <value>
        /// The count of the wells in X direction.
        /// </value>
        public int WellCountX { get; set; }

        /// <summary>
        /// Gets or sets the count of the wells in Y direction.
        /// </summary>
        /// <remarks>
        /// Well dimensions have the origin in A1 top left. X is to the right, Y down.
        /// </remarks>
        /// <value>
        /// The count of the wells in Y direction.
        /// </value>
        public int WellCountY { get; set; }

        /// <summary>
        /// Gets or sets the X position of the center of Well A1 (most upper left)
        /// </summary>
        /// <remarks>
        /// Well dimensions have the origin in A1 top left. X is to the right, Y down.
        /// </remarks>
        /// <value>
        /// The X position of the center of Well A1 (most upper left)
        /// </value>
        public decimal WellA1PositionX { get; set; }

        /// <summary>
        /// Gets or sets the Y position of the center of Well A1 (most upper left)
        /// </summary>
        /// <remarks>
        /// Well dimensions have the origin in A1 top left. X is to the right, Y down.
        /// </remarks>
        /// <value>
        /// The Y position of the center of Well A1 (most upper left)
        /// </value>
        public decimal WellA1PositionY { get; set; }

        /// <summary>
        /// Gets or sets the well spacing in X or Y direction in &#956;m.
        /// </summary>
        /// <remarks>
        /// It is assumed that the X and Y spacing are equal.
        /// </remarks>
        /// <value>
        /// The well spacing in X or Y direction in &#956;m.
        /// </value>
        public decimal WellSpacing { get; set; }

        /// <summary>
        /// Gets or sets the diameter of the well in &#956;m.
        /// </summary>
        /// <remarks>
        /// It is possible to specify the width of the well at the top and bottom to be different. The origin will still exist in the center of the well.
        /// </remarks>
        /// <value>
        /// The diameter of the well in &#956;m for the top of the well. The botton diameter of the well in &#956;m for the bottom of the well.
        /// </value>
        public decimal WellTopDiameter { get; set; }

        /// <summary>
        /// Gets or sets the well bottom diameter.
        /// </summary>
        /// <remarks>
        /// It is possible to specify the width of the well at the top and bottom to be different. The origin will still exist in the center of the well.
        /// </remarks>
        /// <value>
        /// The well bottom diameter.
        /// </value>
        public decimal WellBottomDiameter { get; set; }

        /// <summary>
        /// Gets or sets the well depth.
        /// </summary>
        /// <value>
        /// The well depth.
        /// </value>
        public decimal WellDepth { get; set; }

        /// <summary>
        /// Gets or sets the well volume.
        /// </summary>
        /// <value>
        /// The well volume.
        /// </value>
        public decimal WellVolume { get; set; }

        /// <summary>
        /// Gets or sets the X dimension of the physical size of the plate incl. borders in &#956;m.
        /// </summary>
        /// <value>
        /// The X dimension of the physical size of the plate incl. borders in &#956;m.
        /// </value>
        public decimal PhysicalSizeX { get; set; }

        /// <summary>
        /// Gets or sets the Y dimension of the physical size of the plate incl. borders in &#956;m.
        /// </summary>
        /// <value>
        /// The Y dimension of the physical size of the plate incl. borders in &#956;m.
        /// </value>
        public decimal PhysicalSizeY { get; set; }

        /// <summary>
        /// Gets or sets the Z dimension of the physical size of the plate incl. borders in &#956;m.
        /// </summary>
        /// <value>
        /// The Z dimension of the physical size of the plate incl. borders in &#956;m.
        /// </value>
        public decimal PhysicalSizeZ { get; set; }

        /// <summary>
        /// Gets or sets the number of point for measuring a well diameter (1-25).
        /// </summary>
        /// <value>
        /// The number of point for measuring a well diameter.
        /// </value>
        public int WellDiameterPointCount { get; set; }

        /// <summary>
        /// Gets or sets the number of point for measuring a well diameter for normal beam (1-25).
        /// </summary>
        /// <value>
        /// The number of point for measuring a well diameter for normal beam.
        /// </value>
        public int WellDiameterNormalBeamPointCount { get; set; }

        /// <summary>
        /// Gets or sets the number of point for measuring a well diameter for small beam (1-25).
        /// </summary>
        /// <value>
        /// The number of point for measuring a well diameter for small beam.
        /// </value>
        public int WellDiameterSmallBeamPointCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether dualphoton FluoroSpot equivalent measurement is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if dualphoton FluoroSpot equivalent measurement is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool? IsFluoroSpotEquivalentMeasurementEnabled { get; set; }

        /// <summary>
        /// Gets or sets the the number of points to be used for Lux 5nm FluoroSpot equivalent measurement.
        /// </summary>
        /// <value>
        /// The well diameter fluoro spot lux5 nm point count.
        /// </value>
        public int? WellDiameterFluoroSpotLux5nmPointCount { get; set; }

        /// <summary>
        /// Gets or sets the the number of points to be used for Lux 12nm FluoroSpot equivalent measurement.
        /// </summary>
        /// <value>
        /// The well diameter fluoro spot lux12 nm point count.
        /// </value>
        public int? WellDiameterFluoroSpotLux12nmPointCount { get; set; }

        /// <summary>
        /// Gets or sets the the number of points to be used for Fluoroskan FluoroSpot equivalent measurement with small beam.
        /// </summary>
        /// <value>
        /// The well diameter fluoro spot fluoroskan small beam point count.
        /// </value>
        public int? WellDiameterFluoroSpotFluoroskanSmallBeamPointCount { get; set; }

        /// <summary>
        /// Gets or sets the the number of points to be used for Fluoroskan FluoroSpot equivalent measurement with normal beam.
        /// </summary>
        /// <value>
        /// The well diameter fluoro spot fluoroskan normal beam point count.
        /// </value>
        public int? WellDiameterFluoroSpotFluoroskanNormalBeamPointCount { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public PlateTemplateType Type { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the plate is read only (installed by default)
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is a default well position provider.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is default value provider; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefaultValueProvider { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the plate template is a favorite.
        /// </summary>
        /// <value>
        /// <c>true</c> if the plate template is a favorite; otherwise, <c>false</c>.
        /// </value>
        public bool IsFavorite { get; set; }

        /// <summary>
        /// Gets or sets the Well bottom shape.
        /// </summary>
        /// <value>
        /// The Well bottom shape.
        /// </value>
        public BottomShape? WellBottomShape { get; set; }

        /// <summary>
        /// Gets the well count, which is the total count of wells in the plate.
        /// </summary>
        /// <remarks>
        /// Well dimensions have the origin in A1 top left. X is to the right, Y down.
        /// </remarks>
        /// <value>The well count.</value>
        public int WellCount
        {
            // The value is computed on every read by GetWellCount and has no setter. It appears in
            // neither Extract nor EntityDiff, so any change to it shows only through WellCountX
            // and WellCountY.
            get { return this.GetWellCount(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlateTemplate"/> class.
        /// </summary>
        public PlateTemplate()
        {
            // New templates default to MicroPlate, so a template that is never given a type still
            // takes part in diffs as MicroPlate and not as the enum's zero value.
            Type = PlateTemplateType.MicroPlate;
            // PlateAdapters carries XmlIgnore, IgnoreDataMember and ScriptIgnore and is neither
            // extracted nor diffed, so this list is only ever used in memory.
            PlateAdapters = new List<PlateAdapter>();
            InstrumentTypes = new List<InstrumentType>();
        }

        /// <summary>
        /// Extracts this instance.
        /// </summary>
        /// <returns>
        /// Returns a Properties of the PlateTemplate Entity.
        /// </returns>
        public IList<IProperty> Extract()
        {
            // Name, ReadOnly, IsFavorite, IsDefaultValueProvider,
            // IsFluoroSpotEquivalentMeasurementEnabled and all the point-count properties are left
            // out here and in EntityDiff, so changing them leaves no audit entry. Name is still
            // compared in the diff.
            return new List<IProperty> {
                                Property.Create("Type", Type),
                                Property.Create("PhysicalSizeX", PhysicalSizeX),
                                Property.Create("PhysicalSizeY", PhysicalSizeY),
                                Property.Create("PhysicalSizeZ", PhysicalSizeZ),
                                Property.Create("WellA1PositionX", WellA1PositionX),
                                Property.Create("WellA1PositionY", WellA1PositionY),
                                Property.Create("WellSpacing", WellSpacing),
                                Property.Create("WellTopDiameter", WellTopDiameter),
                                Property.Create("WellBottomDiameter", WellBottomDiameter),
                                Property.Create("WellCountX", WellCountX),
                                Property.Create("WellCountY", WellCountY),
                                Property.Create("WellDepth", WellDepth),
                                Property.Create("WellVolume", WellVolume),
                                Property.Create("WellBottomShape", WellBottomShape),
                                Property.Create("InstrumentTypes", InstrumentTypes, false),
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
            // Null is allowed through, and any type other than PlateTemplate is rejected before
            // the cast.
            if (other != null && !(other is PlateTemplate))
            {
                throw new ArgumentException (string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(PlateTemplate).Name), "other");
            }

            return EntityDiff(other as PlateTemplate);
        }

        /// <summary>
        /// Generates a list of the differences between this instance and another of <see cref="PlateTemplate"/>.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>
        /// Returns a list of properties which differ.
        /// </returns>
        public IList<IDiffProperty> EntityDiff (PlateTemplate other)
        {
            var list = new RejectNullList ();
            // A null other gives an empty list: with nothing to compare, no property of a template
            // is reported, not even InstrumentTypes.
            if (other != null)
            {
                list.Add (DiffProperty.Create ("Id", Id, other.Id));
                list.Add (DiffProperty.Create ("Name", Name, other.Name));
                list.Add(DiffProperty.Create("Type", Type, other.Type));
                list.Add(DiffProperty.Create("PhysicalSizeX", PhysicalSizeX, other.PhysicalSizeX));
                list.Add(DiffProperty.Create("PhysicalSizeY", PhysicalSizeY, other.PhysicalSizeY));
                list.Add(DiffProperty.Create("PhysicalSizeZ", PhysicalSizeZ, other.PhysicalSizeZ));
                list.Add(DiffProperty.Create("WellA1PositionX", WellA1PositionX, other.WellA1PositionX));
                list.Add(DiffProperty.Create("WellA1PositionY", WellA1PositionY, other.WellA1PositionY));
                list.Add(DiffProperty.Create("WellSpacing", WellSpacing, other.WellSpacing));
                list.Add(DiffProperty.Create("WellTopDiameter", WellTopDiameter, other.WellTopDiameter));
                list.Add(DiffProperty.Create("WellBottomDiameter", WellBottomDiameter, other.WellBottomDiameter));
                list.Add(DiffProperty.Create("WellCountX", WellCountX, other.WellCountX));
                list.Add(DiffProperty.Create("WellCountY", WellCountY, other.WellCountY));
                list.Add(DiffProperty.Create("WellDepth", WellDepth, other.WellDepth));
                list.Add(DiffProperty.Create("WellVolume", WellVolume, other.WellVolume));
                // WellBottomShape is nullable, so the type argument BottomShape is given
                // explicitly for the nullable overload.
                list.Add(DiffProperty.Create<BottomShape>("WellBottomShape", WellBottomShape, other.WellBottomShape));
                list.Add(DiffProperty.Create("InstrumentTypes", InstrumentTypes, other.InstrumentTypes, false));
            }
            return list;
        }
    }
}
