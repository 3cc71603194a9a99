using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Brimerel.MIP.Platform.Domain;
using System.Windows;

namespace Brimerel.MIP.Platform.Domain
{
	/// <summary>
	/// Helpers that extend domain types: tree depth, flag tests, technology-to-step-type mapping
	/// and step diffs.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// Depth counts parent hops, so a root node is level 0 and its direct child is level 1.
		/// </summary>
		public static int GetLevel(this INode node)
		{
			return CountLevel(0, node);
		}

		/// <summary>
		/// True only when every bit of method is set in methods; a combined method value needs all
		/// of its flags present.
		/// </summary>
		public static bool IsMeasurementMethodIncluded(this MeasurementMethods methods, MeasurementMethods method)
		{
			if ((methods & method) == method)
				return true;

			return false;
		}
		/// <summary>
		/// Get all the step types that are used by the specified filter technology
		/// </summary>
		/// <param name="type">The filter technology that a list of step types will be returned for</param>
		/// <returns>The step types that are used by the specified filter technology</returns>
		public static IList<StepType> GetStepTypes(this FilterTechnologyTypes type)
		{
			List<StepType> stepTypes = new List<StepType>();

			// Fluorescence intensity and polarization share the same step types; an unlisted
			// technology gives an empty list, never null.
			switch (type)
			{
				case FilterTechnologyTypes.FluorescenceIntensity:
				case FilterTechnologyTypes.FluorescencePolarization:
					stepTypes.Add(StepType.FluorometricMultiWLMeasurement);
					stepTypes.Add(StepType.FluorometricSpectrumMeasurement);
					break;
				case FilterTechnologyTypes.TimeResolvedFluorescence:
					stepTypes.Add(StepType.TRFMultiWLMeasurement);
					stepTypes.Add(StepType.TRFSpectrumMeasurement);
					stepTypes.Add(StepType.TRFFilterMeasurement);
					break;
				case FilterTechnologyTypes.Luminescence:
					stepTypes.Add(StepType.LuminometricMeasurement);
					stepTypes.Add(StepType.LuminometricSpectrumMeasurement);
					break;
				case FilterTechnologyTypes.Absorbance:
					stepTypes.Add(StepType.PhotometricFilterMeasurementStep);
					stepTypes.Add(StepType.PhotometricMultiWavelengthMeasurement);
					stepTypes.Add(StepType.PhotometricSpectrumMeasurement);
					break;
				case FilterTechnologyTypes.Alpha:
					stepTypes.Add(StepType.AlphaFilterMeasurement);
					break;

				default:
					break;
			}
			return stepTypes;
		}

		// Adds result of diff (or null if unchanged) to the results container
		// T is a type derived from Step that we use factory to create 'extracted' copy of.
		public static void AddStepPropertyDiffs<T>(this IList<IDiffProperty> results, string name, T current, T changed, bool extract) where T : Step, IExtendedEntity<T>
		{
			// When the step type changes, the diff is recorded as a removal of the old step
			// followed by an addition of the new one, not as a property-by-property change.
			if (current != null && changed != null && current.GetType() != changed.GetType())
			{
				// This is the case of a change from one step type to another.
				results.Add(DiffProperty.Create<T>(name, current, null, extract));
				results.Add(DiffProperty.Create<T>(name, null, changed, extract));
			}
			else
			{
				// Same type, or one side null: a single diff entry covering both values.
				results.Add(DiffProperty.Create<T>(name, current, changed, extract));
			}
		}


		/// <summary>
		/// Maps a measure method onto its technology family; any method not listed falls through to
		/// None.
		/// </summary>
		public static MeasurementSuperTechnologyType GetSuperType(this MeasureMethod method)
		{
			if (method == MeasureMethod.Photometric)
			{
				return MeasurementSuperTechnologyType.Photometric;
			}
			else if (method == MeasureMethod.LuminometricUsingFluoroEmissionOptics || method == MeasureMethod.LuminometricUsingLuminoOptics)
			{
				return MeasurementSuperTechnologyType.Lumino;
			}
			else
			{
				// Both fluorometric methods map to one family, whether above or below the plate.
				if (method == MeasureMethod.FluorometricAbovePlate || method == MeasureMethod.FluorometricBelowPlate)
				{
					return MeasurementSuperTechnologyType.Fluorometric;
				}
				else if (method == MeasureMethod.TRF_AbovePlate
					|| method == MeasureMethod.TRF_BelowPlate
					|| method == MeasureMethod.TRF_UsingLuminoOptics
					|| method == MeasureMethod.TRFDecay_AbovePlate
					|| method == MeasureMethod.TRFDecay_BelowPlate
					|| method == MeasureMethod.TRFDecay_UsingLuminoOptics)
				{
					return MeasurementSuperTechnologyType.TRF;
				}
				else if (method == MeasureMethod.AlphaScreen)
				{
					return MeasurementSuperTechnologyType.Alpha;
				}
			}

			return MeasurementSuperTechnologyType.None;
		}

		/// <summary>
		/// Recurses once per ancestor; the result equals the number of parents above node.
		/// </summary>
		private static int CountLevel(int count, INode node)
		{
			if (node.Parent != null)           
				return CountLevel(++count, node.Parent);
			return count;
		}
	}
	
}
