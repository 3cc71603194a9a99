/*
 * Describes a plate adapter, identified by number and name, with a dispensing capability flag, a
 * tray Z height and the plate templates linked to it. Extract and Diff follow the shared entity
 * pattern. EntityDiff compares Id, Name and the scalar fields, and compares PlateTemplates with
 * the flag false. Unlike Protocol and the filter containers, it produces no entries at all when
 * the counterpart is null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Web.Script.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
   public class PlateAdapter
      : Entity, IExtendedEntity<PlateAdapter>
   {
      public PlateAdapter()
      {
         // An empty template list by default keeps PlateTemplates non-null for new adapters.
         PlateTemplates = new List<PlateTemplate>();
      }

      /// <summary>
      /// The template list is left out of XML, JavaScriptSerializer and data contract output, so
      /// serialized adapters carry no templates.
      /// </summary>
      [XmlIgnore]
      [ScriptIgnore]
      [IgnoreDataMember]
      public virtual List<PlateTemplate> PlateTemplates { get; set; }

      public int Number { get; set; }

      public string Name { get; set; }

      public bool SupportsDispensing { get; set; }

      /// <summary>
      /// decimal stores the height as an exact base-ten value.
      /// </summary>
      public decimal TrayZHeight { get; set; }

      /// <summary>
      /// Extracts the extract.
      /// </summary>
        /// <returns></returns>
        public IList<IProperty> Extract()
      {
         // Name is not in this list although EntityDiff compares it; PlateTemplates uses false
         // here as in EntityDiff.
         return new List<IProperty>
            {
               Property.Create("Number", Number),
               Property.Create("SupportsDispensing", SupportsDispensing),
               Property.Create("TrayZHeight", TrayZHeight),
               Property.Create("PlateTemplates", PlateTemplates, false)
            };
      }

      /// <summary>
      /// Diffs the specified other.
      /// </summary>
      /// <param name="other">The other.</param>
      /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
      {
         if (other != null && !(other is PlateAdapter))
         {
            throw new ArgumentException(
               string.Format(
                  "Parameter type {0} is not supported, {1} required.",
                  other.GetType().Name,
                  typeof(PlateAdapter).Name),
               "other");
         }

         return this.EntityDiff(other as PlateAdapter);
      }

      public IList<IDiffProperty> EntityDiff(PlateAdapter other)
      {
         var retval = new RejectNullList();

         // A null counterpart yields an empty list here; no PlateTemplates entry is added against
         // null.
         if (other != null)
         {
            retval.Add(DiffProperty.Create("Id", Id, other.Id));
            retval.Add(DiffProperty.Create("Name", Name, other.Name));
            retval.Add(DiffProperty.Create("Number", Number, other.Number));
            retval.Add(DiffProperty.Create("SupportsDispensing", SupportsDispensing, other.SupportsDispensing));
            retval.Add(DiffProperty.Create("TrayZHeight", TrayZHeight, other.TrayZHeight));
            retval.Add(DiffProperty.Create("PlateTemplates", PlateTemplates, other.PlateTemplates, false));
         }

         return retval;
      }
   }
}
