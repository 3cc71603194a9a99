/*
 * Represents a well at an integer X/Y location that may hold a replicate, and produces its
 * property list and a field-by-field diff against another well. Diff rejects any argument that is
 * not a Well, then EntityDiff pairs each field with the other well's value, or, when the other is
 * null, records only the replicate against null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain {

  public class Well : Entity, IExtendedEntity<Well> {

    [XmlIgnore]
    [IgnoreDataMember]
    [NotMapped]
    public string Name
    {
      get
      {
        // Joins the coordinates with a semicolon, so X 3 and Y 5 give "3;5". Because the value is
        // computed, the attributes keep it out of XML and data-contract serialization and out of
        // database mapping.
        return string.Concat(WellLocationX, ";", WellLocationY);
      }
    }

    public IList<IProperty> Extract ()
    {
      return new List<IProperty>
      {
        Property.Create("WellLocationX", WellLocationX),
        Property.Create("WellLocationY", WellLocationY),
        Property.Create("Replicate", Replicate, true)
      };
    }

    public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
    {
      if ((other != null) && (!(other is Well)))
      {
        throw new ArgumentException(string.Format(
          "Parameter type {0} is not supported, {1} required.",
          other.GetType().Name, typeof(Well).Name), "other");
      }

      return EntityDiff(other as Well);
    }

    public IList<IDiffProperty> EntityDiff(Well other)
    {
      var props = new RejectNullList();
      if (other != null)
      {
        props.Add(DiffProperty.Create("Id", Id, other.Id));
        props.Add(DiffProperty.Create("Name", Name, other.Name));
        props.Add(DiffProperty.Create("WellLocationX", WellLocationX, other.WellLocationX));
        props.Add(DiffProperty.Create("WellLocationY", WellLocationY, other.WellLocationY));
        props.Add(DiffProperty.Create("Replicate", Replicate, other.Replicate, true));
      }
      else
      {
        props.Add(DiffProperty.Create("Replicate", Replicate, null, true));
      }

      return props;
    }

    /// <summary>
    /// Gets or sets the assigned replicate.
    /// </summary>
    public virtual Replicate Replicate { get; set; }

    /// <summary>
    /// Gets or sets the well location x.
    /// </summary>
    public int WellLocationX { get; set; }

    /// <summary>
    /// Gets or sets the well location y.
    /// </summary>
    public int WellLocationY { get; set; }
  }
}
