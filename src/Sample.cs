using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain {

  /// <summary>
  /// Sample extends the property list and diff of its replicate base with its own fields, so the
  /// base entries always come first.
  /// </summary>
  public class Sample : ReplicateContent, IExtendedEntity<Sample> {

    public override IList<IProperty> Extract ()
    {
      // The base list is added to in place, so the returned list holds the base properties
      // followed by the ones below.
      IList<IProperty> props = base.Extract ();
      props.Add (Property.Create ("SampleType", SampleType));
      props.Add (Property.Create ("Concentration", Concentration));
      props.Add (Property.Create ("Dilution", Dilution));
      props.Add (Property.Create ("IsSpecificBlank", IsSpecificBlank));
      props.Add (Property.Create ("Unit", Unit));
      // SpecificBlank is passed with true and Groups with false, the same flags used in
      // EntityDiff, so Extract and Diff treat these references alike.
      props.Add (Property.Create ("SpecificBlank", SpecificBlank, true));
      props.Add (Property.Create ("Groups", Groups, false));

      return props;
    }

    public override IList<IDiffProperty> Diff(IExtendedEntity other)
    {
        // A null other is allowed and gives a diff against nothing. Any object that is not a
        // Sample is rejected before the cast, so the cast can only yield null when other is null.
        if((other != null) && (!(other is Sample)))
        {
      throw new ArgumentException(string.Format(
        "Parameter type {0} is not supported, {1} required.",
        other.GetType().Name, typeof(Sample).Name), "other");
        }
    
        return EntityDiff(other as Sample);
    }

    public IList<IDiffProperty> EntityDiff(Sample other)
    {
      IList<IDiffProperty> props = base.EntityDiff (other);
      // With no other copy, only SpecificBlank is diffed, against null, and it comes after
      // whatever the base adds for null.
      if (other != null) {
        props.Add (DiffProperty.Create ("SampleType", SampleType, other.SampleType));
        props.Add (DiffProperty.Create ("Concentration", Concentration, other.Concentration));
        props.Add (DiffProperty.Create ("Dilution", Dilution, other.Dilution));
        props.Add (DiffProperty.Create ("IsSpecificBlank", IsSpecificBlank, other.IsSpecificBlank));
        props.Add (DiffProperty.Create ("Unit", Unit, other.Unit));
        props.Add (DiffProperty.Create ("SpecificBlank", SpecificBlank, other.SpecificBlank, true));
        props.Add (DiffProperty.Create ("Groups", Groups, other.Groups, false));
      } else {
        props.Add (DiffProperty.Create ("SpecificBlank", SpecificBlank, null, true));
      }

      return props;
    }

    public Sample ()
    {
      // Groups starts as an empty list so that group comparisons and diffs can enumerate it
      // without a null check.
      Groups = new List<SampleGroup> ();
    }

    /// <summary>
    /// Gets or sets the assigned specific blank.
    /// </summary>
    public virtual Sample SpecificBlank { get; set; }

    /// <summary>
    /// Gets or sets if this sample is a specific blank.
    /// </summary>
    public bool IsSpecificBlank { get; set; }

    /// <summary>
    /// Gets or sets the sample type.
    /// </summary>
    public SampleType SampleType { get; set; }

    /// <summary>
    /// Gets or sets the concentration.
    /// </summary>
    public decimal Concentration { get; set; }

    /// <summary>
    /// Gets or sets the dilution.
    /// </summary>
    public decimal Dilution { get; set; }

    /// <summary>
    /// Gets or sets the unit.
    /// </summary>
    public string Unit { get; set; }

    /// <summary>
    /// Gets or sets the assigned sample groups.
    /// </summary>
    public virtual List<SampleGroup> Groups { get; set; }
  }
}
