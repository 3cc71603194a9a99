/*
 * Holds a named sample group that reports its Name as a property and diffs itself against another
 * group. Diff passes the argument to EntityDiff, which records Id and Name pairs, or none when the
 * other group is null.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain {

  public class SampleGroup : Entity, IExtendedEntity<SampleGroup> {
    public IList<IProperty> Extract ()
    {
      List<IProperty> props = new List<IProperty>();
      props.Add (Property.Create ("Name", Name));
      return props;
    }

    public IList<IDiffProperty> Diff(IExtendedEntity other)
    {
        // A null argument passes through to EntityDiff; any other type that is not a SampleGroup
        // throws ArgumentException naming both types.
        if((other != null) && (!(other is SampleGroup)))
        {
      throw new ArgumentException(string.Format(
        "Parameter type {0} is not supported, {1} required.",
        other.GetType().Name, typeof(SampleGroup).Name), "other");
        }
    
        return EntityDiff(other as SampleGroup);
    }

    public IList<IDiffProperty> EntityDiff(SampleGroup other)
    {
      IList<IDiffProperty> props = new RejectNullList();
      if (other != null) {
        props.Add (DiffProperty.Create ("Id", Id, other.Id));
        props.Add (DiffProperty.Create ("Name", Name, other.Name));
      }
      return props;
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name { get; set; }
  }
}
