using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Holds a layout of a set of plates and the samples which were loaded on the plates.
    /// Serves two purposes: define the samples that shall be processed, define the results, where the results of the samples have been stored.
    /// </summary>
    public class PlateLayout : Entity, IExtendedEntity<PlateLayout>
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// Name of the experiment.
        /// </value>
        public string Name 
        {
            // The name is the same constant on every instance, so the Name comparison in
            // EntityDiff never differs and audit entries for layouts always carry the same name.
            get { return "PlateLayout"; }
        }

        /// <summary>
        /// Gets or sets the plates.
        /// </summary>
        /// <value>
        /// The plates.
        /// </value>
        public virtual List<Plate> Plates { get; set; }

        /// <summary>
        /// Gets or sets the sample groups.
        /// </summary>
        /// <value>
        /// The sample groups.
        /// </value>
        public virtual List<SampleGroup> SampleGroups { get; set; }

        /// <summary>
        /// Gets or sets the default plate template.
        /// </summary>
        /// <value>
        /// The default plate template.
        /// </value>
        public virtual PlateTemplate DefaultPlateTemplate { get; set; }

        /// <summary>
        /// Gets a collection of all used plate templates across all <see cref="Plates"/>.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        [ScriptIgnore]
        public IEnumerable<PlateTemplate> PlateTemplates
        {
            // This is evaluated lazily on every read and returns one entry per plate, so it
            // contains duplicates when plates share a template and null where a plate has none.
            // The ignore attributes keep it out of XML, data-contract and JavaScript
            // serialization.
            get { return Plates.Select(p => p.PlateTemplate); }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PlateLayout"/> class.
        /// </summary>
        public PlateLayout ()
        {
            // Plates and SampleGroups start empty so that GetAllSamples, PlateTemplates and the
            // diff methods can enumerate them without null checks.
            Plates = new List<Plate>();
            SampleGroups = new List<SampleGroup>();
        }

        /// <summary>
        /// Gets all samples in all plates.
        /// </summary>
        /// <param name="includeSpecificBlanks">if set to <c>true</c> [include specific blanks].</param>
        /// <returns>List of all samples.</returns>
        public List<Sample> GetAllSamples(bool includeSpecificBlanks = true)
        {
            // Two dictionaries keyed by sample Id remove duplicates, because a sample replicated
            // across several wells appears once per well. Ordinary samples and specific blanks are
            // kept apart so that blanks can be dropped afterwards.
            var sampleDic = new Dictionary<Guid, Sample>();
            var sampleBlankDic = new Dictionary<Guid, Sample>();
            var samplesWithBlanks = new List<Sample>();
            foreach (var plate in Plates)
            {
                foreach (var well in plate.Wells)
                {
                    var replicate = well.Replicate;
                    // Wells without a replicate are skipped, so empty wells add nothing.
                    if (replicate == null)
                    {
                        continue;
                    }

                    // The Where filter is evaluated lazily while the inner loop runs, so it also
                    // sees samples added earlier in the same replicate. A sample that appears
                    // twice in one Contents list is therefore added only once, and Dictionary.Add
                    // cannot throw on a duplicate key.
                    var samples = replicate.Contents
                        .OfType<Sample>()
                        .Where(c => !sampleDic.ContainsKey(c.Id) && !sampleBlankDic.ContainsKey(c.Id));
                    foreach (var sample in samples)
                    {
                        if (sample.SpecificBlank != null)
                        {
                            // This records that the sample points to a blank; what is recorded is
                            // the sample, not the blank. A sample is added here only once, because
                            // the Id filter above lets it through only once.
                            samplesWithBlanks.Add(sample);
                        }
                        if (sample.IsSpecificBlank)
                        {
                            sampleBlankDic.Add(sample.Id, sample);
                        }
                        else
                        {
                            sampleDic.Add(sample.Id, sample);
                        }
                    }
                }
            }

            // With includeSpecificBlanks false, only those blanks that some sample references are
            // dropped. A sample flagged IsSpecificBlank that nothing references still stays in the
            // result.
            if (!includeSpecificBlanks)
            {
                foreach (var sample in samplesWithBlanks)
                {
                    // The check is needed because the referenced blank may not sit in any well of
                    // these plates, or may already have been removed through another sample that
                    // shares it.
                    if (sampleBlankDic.ContainsKey(sample.SpecificBlank.Id))
                    {
                        sampleBlankDic.Remove(sample.SpecificBlank.Id);
                    }
                }
            }

            // Order of the result: first the ordinary samples, then the remaining blanks, each
            // group in the order it was first met while walking plates and wells. Dictionary
            // enumeration follows insertion order only as long as nothing has been removed, and
            // removal can happen only among the blanks.
            var list = sampleDic.Values.ToList();
            list.AddRange(sampleBlankDic.Values);

            return list;
        }

        /// <summary>
        /// Extracts this instance.
        /// </summary>
        /// <returns>
        /// Returns a Properties of the PlateLayout Entity.
        /// </returns>
        public IList<IProperty> Extract()
        {
            // Samples is computed with blanks excluded, so blanks that a sample references are
            // audited through that sample and not as separate entries.
            return new List<IProperty> {
                                           Property.Create<PlateTemplate>("DefaultPlateTemplate", DefaultPlateTemplate, false),
                                           Property.Create<SampleGroup>("SampleGroups", SampleGroups),
                                           Property.Create<Sample>("Samples", GetAllSamples(false)),
                                           Property.Create<Plate>("Plates", Plates),
                                       };
        }

        /// <summary>
        /// Generates a list of the differences between this instance and the other.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>
        /// Returns a list of properties which differ.
        /// </returns>
        public virtual IList<IDiffProperty> Diff (IExtendedEntity other)
        {
            // Null is allowed through, and any type other than PlateLayout is rejected before the
            // cast.
            if (other != null && !(other is PlateLayout))
            {
                throw new ArgumentException (string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(PlateLayout).Name), "other");
            }

            return EntityDiff(other as PlateLayout);
        }

        /// <summary>
        /// Generates a list of the differences between this instance and another of <see cref="PlateLayout"/>.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>
        /// Returns a list of properties which differ.
        /// </returns>
        public IList<IDiffProperty> EntityDiff (PlateLayout other)
        {
            var list = new RejectNullList ();
            if (other != null)
            {
                list.Add (DiffProperty.Create ("Id", Id, other.Id));
                list.Add (DiffProperty.Create ("Name", Name, other.Name));
                list.Add(DiffProperty.Create<PlateTemplate>("DefaultPlateTemplate", DefaultPlateTemplate, other.DefaultPlateTemplate, false));
                list.Add(DiffProperty.Create<SampleGroup>("SampleGroups", SampleGroups, other.SampleGroups));
                // Both sides are rebuilt with the same blank-excluding rule, so a blank that moves
                // between being referenced and unreferenced appears as an added or removed sample.
                list.Add(DiffProperty.Create<Sample>("Samples", GetAllSamples(false), other.GetAllSamples(false)));
                list.Add (DiffProperty.Create ("Plates", Plates, other.Plates));
            }
            else
            {
                // With no other layout, the collections are diffed against null, including the
                // derived sample list; DefaultPlateTemplate produces no entry.
                list.Add(DiffProperty.Create<SampleGroup>("SampleGroups", SampleGroups, null));
                list.Add(DiffProperty.Create<Sample>("Samples", GetAllSamples (false), null));
                list.Add (DiffProperty.Create<Plate> ("Plates", Plates, null));
            }
            return list;
        }
    }
}
