using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Holds relevant information of a module (detector, injector, etc.) of an instrument. For example instrument ID or name, capabilities that are supported (e.g. injector with 2 syringes),
    /// version of firmware and custom attributes. Instrument modules represents an instrument in the instrument tree.
    /// </summary>
    public class InstrumentModule : Entity, IExtendedEntity<InstrumentModule>
    {
        /// <summary>
        /// The serial number from the module. This value will be filled out by the Instrument module.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// The description of the module. This value will be filled out by the Instrument module.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the instrument module type.
        /// </summary>
        /// <value>
        /// The instrument module type.
        /// </value>
        public InstrumentModuleType InstrumentModuleType { get; set; }

        /// <summary>
        /// Gets or sets the type of the measurement technology.
        /// </summary>
        /// <value>
        /// The measurement technology type.
        /// </value>
        public MeasurementTechnologyTypes MeasurementTechnologyTypes { get; set; }

        /// <summary>
        /// Gets or sets the measurement method.
        /// </summary>
        /// <value>
        /// The type of the measurement method.
        /// </value>
        public MeasurementMethods MeasurementMethods { get; set; }

        /// <summary>
        /// Gets or sets the instrument modules.
        /// </summary>
        /// <value>
        /// The instrument modules.
        /// </value>
        public virtual List<InstrumentModule> InstrumentModules { get; set; }

        /// <summary>
        /// Gets or sets the plate adapter.
        /// </summary>
        /// <value>
        /// The plate adapter.
        /// </value>
        public virtual PlateAdapter PlateAdapter { get; set; }

        /// <summary>
        /// Gets or sets the filter containers.
        /// </summary>
        /// <value>
        /// The filter containers.
        /// </value>
        public virtual List<FilterContainer> FilterContainers { get; set; }

        /// <summary>
        /// Gets or sets instrument attribute list.
        /// </summary>
        /// <value>
        /// The instrument attributes.
        /// </value>
        public virtual List<InstrumentModuleAttribute> InstrumentModuleAttributes { get; set; }
        
        /// <summary>
        /// Gets or sets the filter pair containers.
        /// </summary>
        /// <value>
        /// The filter pair containers.
        /// </value>
        public virtual List<FilterPairContainer> FilterPairContainers { get; set; }
       
        /// <summary>
        /// Gets or sets name of instrument.
        /// </summary>
        /// <value>
        /// The instrument name.
        /// </value>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the calibration date.
        /// </summary>
        /// <value>
        /// The calibration date.
        /// </value>
        public DateTime? CalibrationDate { get; set; }

        /// <summary>
        /// Gets or sets the plate carrier.
        /// </summary>
        /// <value>
        /// The plate carrier.
        /// </value>
        public virtual PlateCarrier PlateCarrier { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is from detection only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is from detection only; otherwise, <c>false</c>.
        /// </value>
        public bool IsFromDetectionOnly { get; set; }

        /// <summary>
        /// The dispenser (1 or 2).
        /// </summary>
        public int? Dispenser { get; set; }

        /// <summary>
        /// The Dispenser Slope (1 - 5).
        /// </summary>
        public int? Slope { get; set; }

        /// <summary>
        /// The start speed (1-5).
        /// </summary>
        public int? StartSpeed { get; set; }

        /// <summary>
        /// The top speed (1 - 4).
        /// </summary>
        public int? TopSpeed { get; set; }

        /// <summary>
        /// The Aspirate speed (1 - 5).
        /// </summary>
        public int? AspirateSpeed { get; set; }

        /// <summary>
        /// The cut off speed (2 -3).
        /// </summary>
        public int? CutOffSpeed { get; set; }

        /// <summary>
        /// The syringe size available syringes are (100ul, 1000ul).
        /// </summary>
        public int? SyringeSize { get; set; }

        /// <summary>
        /// The two tip types are 25 and 62 (DTC present but NA here).
        /// </summary>
        public int? TipType { get; set; }

        /// <summary>
        /// The tip position, Up = 0,. Down 200.
        /// </summary>
        public InstrumentTipPosition? TipPosition { get; set; }

        /// <summary>
        /// The decelerate volume post aspiration into the shunt, in nl.
        /// </summary>
        public int? PullBackVolume { get; set; }

        /// <summary>
        /// The time the instrument was last set.
        /// </summary>
        public DateTime? WhenSet { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentModule"/> class.
        /// </summary>
        public InstrumentModule ()
        {
            // The collections start empty rather than null so that Extract and EntityDiff can pass
            // them straight to Property.Create and DiffProperty.Create without null checks.
            FilterContainers = new List<FilterContainer>();
            FilterPairContainers = new List<FilterPairContainer>();
            InstrumentModuleAttributes = new List<InstrumentModuleAttribute>();
            InstrumentModules = new List<InstrumentModule>();
        }

        /// <summary>
        /// Extracts this instance.
        /// </summary>
        /// <returns>
        /// Returns Properties of the InstrumentModule Entity.
        /// </returns>
        public IList<IProperty> Extract()
        {
            // Only these properties go into the extracted list; Name, CalibrationDate, the
            // dispenser and syringe settings, TipPosition, PullBackVolume, WhenSet and
            // PlateCarrier are not extracted, so a change to them never reaches the audit output
            // by this path.
            return new List<IProperty> {
                                           Property.Create("SerialNumber", SerialNumber),
                                           Property.Create("Description", Description),
                                           Property.Create("InstrumentModuleType", InstrumentModuleType),
                                           Property.Create("MeasurementTechnologyTypes", MeasurementTechnologyTypes),
                                           Property.Create("MeasurementMethods", MeasurementMethods),
                                           Property.Create("IsFromDetectionOnly", IsFromDetectionOnly),
                                           Property.Create("PlateAdapter", PlateAdapter, false),
                                           Property.Create("FilterContainers", FilterContainers),
                                           Property.Create("FilterPairContainers", FilterPairContainers),
                                           Property.Create("InstrumentModuleAttributes", InstrumentModuleAttributes),
                                           Property.Create("InstrumentModules", InstrumentModules),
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
            // A null other passes this check and is sent on as null; any other type that is not an
            // InstrumentModule is rejected here, before the cast below can turn it into null.
            if (other != null && !(other is InstrumentModule))
            {
                throw new ArgumentException (string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(InstrumentModule).Name), "other");
            }

            // The "as" cast cannot fail at this point, because the check above leaves only null or
            // an InstrumentModule.
            return EntityDiff(other as InstrumentModule);
        }

        /// <summary>
        ///  Generates a list of the differences between this instance and another of <see cref="InstrumentModule"/>.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>
        /// Returns a list of properties which differ.
        /// </returns>
        public IList<IDiffProperty> EntityDiff (InstrumentModule other)
        {
            // RejectNullList is the list type used by every EntityDiff here, which lets each
            // DiffProperty.Create result be added without a null check first.
            var list = new RejectNullList ();
            if (other != null)
            {
                // Id and Name are compared here even though Extract does not list them, so a
                // rename shows up in the diff but not in the extracted properties.
                list.Add (DiffProperty.Create ("Id", Id, other.Id));
                list.Add (DiffProperty.Create ("Name", Name, other.Name));
                list.Add (DiffProperty.Create ("SerialNumber", SerialNumber, other.SerialNumber));
                list.Add (DiffProperty.Create ("Description", Description, other.Description));
                list.Add (DiffProperty.Create ("InstrumentModuleType", InstrumentModuleType, other.InstrumentModuleType));
                list.Add (DiffProperty.Create ("MeasurementTechnologyTypes", MeasurementTechnologyTypes, other.MeasurementTechnologyTypes));
                list.Add (DiffProperty.Create ("MeasurementMethods", MeasurementMethods, other.MeasurementMethods));
                list.Add (DiffProperty.Create ("IsFromDetectionOnly", IsFromDetectionOnly, other.IsFromDetectionOnly));
                // PlateAdapter gets the same false flag as in Extract, so both paths treat it the
                // same way.
                list.Add (DiffProperty.Create ("PlateAdapter", PlateAdapter, other.PlateAdapter, false));
                list.Add (DiffProperty.Create ("FilterContainers", FilterContainers, other.FilterContainers));
                list.Add (DiffProperty.Create ("FilterPairContainers", FilterPairContainers, other.FilterPairContainers));
                list.Add (DiffProperty.Create ("InstrumentModuleAttributes", InstrumentModuleAttributes, other.InstrumentModuleAttributes));
                list.Add (DiffProperty.Create ("InstrumentModules", InstrumentModules, other.InstrumentModules));
            }
            else
            {
                // With no other instance, only the four collections are diffed against null;
                // scalar properties produce no entries, so Name, SerialNumber and the like never
                // appear when there is nothing to compare with.
                list.Add (DiffProperty.Create<FilterContainer> ("FilterContainers", FilterContainers, null));
                list.Add (DiffProperty.Create<FilterPairContainer> ("FilterPairContainers", FilterPairContainers, null));
                list.Add (DiffProperty.Create<InstrumentModuleAttribute> ("InstrumentModuleAttributes", InstrumentModuleAttributes, null));
                list.Add (DiffProperty.Create<InstrumentModule> ("InstrumentModules", InstrumentModules, null));
            }
            return list;
        }
    }
}
