/*
 * Defines a measurement protocol as two step lists, ProtocolSteps and ResultSteps, plus run
 * options such as monitoring temperature, gas-atmosphere check, settle delay, measurement order
 * and well interval. Steps is rebuilt on each read as the Union of both lists: protocol steps
 * first, then result steps, with any step equal to an earlier one dropped. Extract reports the
 * options and both step lists. Diff type-checks its argument and delegates to EntityDiff, which
 * compares each option pairwise and both step lists with the flag true. When there is no
 * counterpart, only the two step lists are compared, each against a typed null list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Linq;
using System.Web.Script.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
   public class Protocol
      : Entity, IExtendedEntity<Protocol>
   {
      public Protocol()
      {
         // Both step lists start empty, so Steps and the diff methods never see null lists on a
         // new protocol.
         ProtocolSteps = new List<ProtocolStep>();
         ResultSteps = new List<ResultStep>();
      }

      public virtual List<ProtocolStep> ProtocolSteps { get; set; }

      public virtual List<ResultStep> ResultSteps { get; set; }

      #region Extendable

      public string Description { get; set; }

      /// <summary>
      /// Nullable, so a protocol can have no monitoring temperature; MeasurementOrder and
      /// WellInterval below are optional in the same way.
      /// </summary>
      public int? MonitoringTemperature { get; set; }
      public bool CheckGasAtmosphere { get; set; }
      public int? MeasurementOrder { get; set; }
      public TimeSpan? WellInterval { get; set; }

      public bool UseSettleDelay { get; set; }

      /// <summary>
      /// This is a read only property, in order to manipulate the steps this can be used:
      /// Protocol.ProtocolSteps.Add(step)
      /// Protocol.ResultSteps.Add(step)
      /// </summary>
      [XmlIgnore]
      [IgnoreDataMember]
      [ScriptIgnore]
      public IEnumerable<Step> Steps { get { return ProtocolSteps.Union<Step>(ResultSteps); } }
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            // Always the constant Protocol, so the Name entry in EntityDiff compares two equal
            // values.
            get { return "Protocol"; }
        }
        #endregion
        /// <summary>
        /// Extracts the properties.
        /// </summary>
        /// <returns></returns>
        public IList<IProperty> Extract()
        {
            // Id and Name are not extracted; the step lists are passed with true, matching
            // EntityDiff.
            var retval = new List<IProperty>
                             {
                                 Property.Create("Description", Description),
                                 Property.Create("MonitoringTemperature", MonitoringTemperature),
                                 Property.Create("CheckGasAtmosphere", CheckGasAtmosphere),
                                 Property.Create("UseSettleDelay", UseSettleDelay),
                                 Property.Create("MeasurementOrder", MeasurementOrder),
                                 Property.Create("WellInterval", WellInterval),
                                 Property.Create("ProtocolSteps", ProtocolSteps, true),
                                 Property.Create("ResultSteps", ResultSteps, true)
                             };

            return retval;
        }

        /// <summary>
        /// Diffs the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // Null passes this check and leads EntityDiff to compare only the step lists.
            if (other != null && !(other is Protocol))
            {
                throw new ArgumentException(
                    string.Format(
                        "Parameter type {0} is not supported, {1} required.",
                        other.GetType().Name,
                        typeof(Protocol).Name), "other");
            }

            return this.EntityDiff(other as Protocol);
        }

        /// <summary>
        /// Entities the diff.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public IList<IDiffProperty> EntityDiff(Protocol other)
        {
            var retval = new RejectNullList();

            if (other != null)
            {
                retval.Add(DiffProperty.Create("Id", Id, other.Id));
                retval.Add(DiffProperty.Create("Name", Name, other.Name));
                retval.Add(DiffProperty.Create("Description", Description, other.Description));
                retval.Add(DiffProperty.Create("MonitoringTemperature", MonitoringTemperature, other.MonitoringTemperature));
                retval.Add(DiffProperty.Create("CheckGasAtmosphere", CheckGasAtmosphere, other.CheckGasAtmosphere));
                retval.Add(DiffProperty.Create("UseSettleDelay", UseSettleDelay, other.UseSettleDelay));
                retval.Add(DiffProperty.Create("MeasurementOrder", MeasurementOrder, other.MeasurementOrder));
                retval.Add(DiffProperty.Create("WellInterval", WellInterval, other.WellInterval));
                // Both step collections use the true flag, unlike the other fields, which are
                // compared as plain values.
                retval.Add(DiffProperty.Create("ProtocolSteps", ProtocolSteps, other.ProtocolSteps, true));
                retval.Add(DiffProperty.Create("ResultSteps", ResultSteps, other.ResultSteps, true));
            }
            else
            {
                // The casts give each null a list type matching its collection, so each Create
                // call resolves with the right element type.
                retval.Add(DiffProperty.Create("ProtocolSteps", ProtocolSteps, (List<ProtocolStep>)null, true));
                retval.Add(DiffProperty.Create("ResultSteps", ResultSteps, (List<ResultStep>)null, true));
            }

            return retval;
        }
    }
}
