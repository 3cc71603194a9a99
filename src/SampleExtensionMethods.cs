using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Domain.Resources;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class Sample Extension Methods
    /// </summary>
    public static class SampleExtensionMethods
    {
        /// <summary>
        /// Adds a sample group only if it doesn't belong to the group yet.
        /// </summary>
        /// <param name="sample">To the sample that belongs to this/new group</param>
        /// <param name="sampleGroup">the sample group</param>
        public static void AddSampleGroup(this Sample sample, SampleGroup sampleGroup)
        {
            // Groups match by Id, not by reference, so a different instance with the same Id is
            // not added again.
            if (!sample.Groups.Any(x => x.Id == sampleGroup.Id))
            {
                sample.Groups.Add(sampleGroup);
            }
        }

        /// <summary>
        /// Removes sample group from sample.
        /// </summary>
        /// <param name="sample">To the sample that belongs to this/new group</param>
        /// <param name="sampleGroup">the sample group</param>
        public static void RemoveSampleGroup(this Sample sample, SampleGroup sampleGroup)
        {
            // Removes the instance held by the sample, found by Id, since the passed group may be
            // another object with the same Id.
            SampleGroup sgroup = sample.Groups.FirstOrDefault(s => s.Id == sampleGroup.Id);
            if (sgroup != null)
            {
                sample.Groups.Remove(sgroup);
            }
        }

        /// <summary>
        /// Clone a sample. This is a higher performance alternative to using serialization as suggested
        /// in http://msdn2.microsoft.com/en-us/library/ms228141(VS.80).aspx.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="sampleGroups">The sample groups, specify groups to use (e.g. from a layout source)</param>
        /// <returns>A clone of the sample.</returns>
        public static Sample CloneSample(this Sample source, IEnumerable<SampleGroup> sampleGroups = null)
        {
            // Id is copied too, so the clone compares equal by Id to the source in every Id-based
            // lookup.
            var sample = new Sample
                {
                    Id = source.Id,
                    Name = source.Name,
                    SampleType = source.SampleType,
                    Concentration = source.Concentration,
                    Dilution = source.Dilution,
                    Unit = source.Unit,
                    IsSpecificBlank = source.IsSpecificBlank
                };

            if (sampleGroups != null)
            {
                // Each source group is swapped for the group with the same Id in sampleGroups;
                // First throws if that list lacks one.
                foreach (var sg in source.Groups)
                {
                    var sampleGroup = sampleGroups.First(s => s.Id == sg.Id);
                    sample.Groups.Add(sampleGroup);
                }
            }
            else
            {
                // Without sampleGroups the clone shares the source's group instances.
                sample.Groups.AddRange(source.Groups);
            }

            if (source.SpecificBlank != null)
            {
                // The specific blank is cloned with the same group list, so its groups resolve the
                // same way as the sample's.
                sample.SpecificBlank = source.SpecificBlank.CloneSample(sampleGroups);
            }

            return sample;
        }

        /// <summary>
        /// Sets the name of the sample but also updates the specific blank if necessary
        /// </summary>
        /// <param name="sample">The sample.</param>
        /// <param name="name">The new name.</param>
        public static void SetName(this Sample sample, string name)
        {
            // The blank name is derived from the sample name, so it has to follow every rename.
            sample.Name = name;
            if (sample.SpecificBlank != null)
            {
                sample.SpecificBlank.Name = sample.GetSpecificBlankName();
            }
        }

        /// <summary>
        /// Gets the name of the specific blank for this sample. This always contains the sample name
        /// followed by the specific blank suffix.
        /// </summary>
        /// <param name="sample">The sample.</param>
        /// <returns>The specific blank name.</returns>
        public static string GetSpecificBlankName(this Sample sample)
        {
            // For a sample named "S1" the result is "S1_" followed by the resource suffix.
            return string.Format("{0}_{1}", sample.Name, Platform_Domain.SpecificBlankSuffix);
        }

        /// <summary>
        /// Sets the type of the sample.
        /// </summary>
        /// <param name="sample">The sample.</param>
        /// <param name="sampleType">The sample type.</param>
        public static void SetSampleType(this Sample sample, SampleType sampleType)
        {
            // Every type resets concentration and unit; only Unknown gets a dilution of 1, the
            // rest get 0.
            switch (sampleType)
            {
                case SampleType.Blank:
                    sample.SampleType = sampleType;
                    sample.Dilution = 0;
                    sample.Concentration = 0;
                    sample.Unit = string.Empty;
                    break;
                case SampleType.Unknown:
                    sample.SampleType = sampleType;
                    sample.Dilution = 1;
                    sample.Concentration = 0;
                    sample.Unit = string.Empty;
                    break;
                case SampleType.Control:
                    sample.SampleType = sampleType;
                    sample.Dilution = 0;
                    sample.Concentration = 0;
                    sample.Unit = string.Empty;
                    break;
                case SampleType.Standard:
                    sample.SampleType = sampleType;
                    sample.Dilution = 0;
                    sample.Concentration = 0;
                    sample.Unit = string.Empty;
                    break;
                default:
                    // Any type not listed here throws, so a new SampleType needs its own case.
                    throw new ArgumentException("Sampletype not implemented");
            }
        }

        /// <summary>
        /// Determines whether [is simple change] [the specified other].
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="other">The other.</param>
        /// <returns>
        ///   <c>true</c> if [is simple change] [the specified other]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSimpleChange(this SampleType type, SampleType other)
        {
            // Only a change from a non-blank type to Blank is refused; every other pair, including
            // same-to-same, is allowed.
            if (type != SampleType.Blank
                && other == SampleType.Blank)
            {
                // false, means we can't manage this.
                return false;
            }

            // Otherwise, all mgmt. possible.
            return true;
        }
        
        /// <summary>
        /// Gets the top left well from the list of wells.
        /// </summary>
        public static Well GetTopLeftWell(this Sample sample, PlateLayout layout, out Plate plateWithWell)
        {
            // ArgumentNullException takes the parameter name as its single argument, so this text
            // ends up as the parameter name.
            if (sample == null)
            {
                throw new ArgumentNullException("Sample cannot be null");
            }

            if (layout == null)
            {
                throw new ArgumentNullException("Layout cannot be null");
            }

            var plateToWells = new Dictionary<Plate, List<Well>>();

            foreach (var plate in layout.Plates)
            {
                // Wells match on the sample Id of their replicate, so clones of the sample are
                // found as well.
                List<Well> wellsHavingSample = plate.Wells.Where(w => w.Replicate != null && w.Replicate.Sample != null 
                    && w.Replicate.Sample.Id == sample.Id).ToList();

                if (wellsHavingSample.Count > 0)
                {
                    plateToWells.Add(plate, wellsHavingSample);
                }
            }

            // The lowest-numbered plate holding the sample wins; First throws if no plate holds
            // it.
            plateWithWell = plateToWells.Keys.OrderBy(k => k.PlateNumber).First();

            Well topLeftWell = null;
            // Only wells on the chosen plate are compared, so a closer well on a later plate never
            // wins.
            foreach (var well in plateToWells[plateWithWell])
            {
                if (topLeftWell == null)
                {
                    topLeftWell = well;
                }
                else
                {
                    // Ties in distance go to the well with the smaller Y.
                    if (well.IsCloserToTopLeftThan(topLeftWell))
                    {
                        topLeftWell = well;
                    }
                }
            }

            return topLeftWell;
        }
    }
}
