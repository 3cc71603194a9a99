/*
 * Extension methods that answer questions about an Instrument's module configuration and edit it.
 * Nearly every query starts from GetInstrumentModules, which by default flattens the top-level
 * modules together with their sub-modules and drops modules marked as coming only from detection.
 * The other methods then filter that list by module type or flags to report what is installed,
 * combine measurement flags, gather filters, and feed step types into protocol and result rules.
 * For protocol rules, private helpers turn the combined technology flags into (technology, optics)
 * items, merge those per technology, and map each technology to step types. CreateSnapShot and
 * ReplaceWith build or change whole instrument configurations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class for instrument extension methods.
    /// </summary>
    public static class InstrumentExtensionMethods
    {
        /// <summary>
        /// Builds a snapshot with Copy(true) and takes InstrumentType from the original. It then
        /// points every copied module's PlateAdapter and PlateCarrier back at the original
        /// instrument's objects, so the snapshot shares those objects with the source. Adapters are
        /// matched by Number and carriers by Type, and the copy is finally flagged with IsSnapshot.
        /// copyAdapters, orgAdapters and the carrier queries are lazy LINQ queries, so each one is
        /// re-evaluated every time it is enumerated.
        /// </summary>
        public static Instrument CreateSnapShot(this Instrument instrument)
        {
            var copy = instrument.Copy(true);
            copy.InstrumentType = instrument.InstrumentType;
            
            // the plate adapters assigned to the copied instrument
            var copyAdapters = copy.GetInstrumentModules().Where(m => m.PlateAdapter != null).Select(m => m.PlateAdapter);

            // the original plate adapters from instrument
            var orgAdapters = instrument.GetInstrumentModules().Where(m => m.PlateAdapter != null).Select(m => m.PlateAdapter);

            foreach (var adapter in copyAdapters)
            {
                // Materialized with ToList before reassigning, so every module that holds this
                // copied adapter is switched, not only the first.
                var modules = copy.GetInstrumentModules().Where(m => m.PlateAdapter == adapter).ToList();
                // First throws InvalidOperationException when the original instrument has no
                // adapter with the same Number.
                var orgAdapter = orgAdapters.First(a => a.Number == adapter.Number);
                modules.ForEach(m => m.PlateAdapter = orgAdapter);
            }

            // the plate carriers assigned to the copied instrument
            var copyCarriers = copy.GetInstrumentModules().Where(m => m.PlateCarrier != null).Select(m => m.PlateCarrier);

            // the original plate carriers from instrument
            var orgCarriers = instrument.GetInstrumentModules().Where(m => m.PlateCarrier != null).Select(m => m.PlateCarrier);
            
            foreach (var carrier in copyCarriers)
            {
                var modules = copy.GetInstrumentModules().Where(m => m.PlateCarrier == carrier).ToList();
                // Carriers are matched only by Type. If several original carriers share a Type,
                // the first one found is used. If none matches, First throws.
                var orgCarrier = orgCarriers.First(a => a.Type == carrier.Type);
                modules.ForEach(m => m.PlateCarrier = orgCarrier);
            }

            copy.IsSnapshot = true;

            return copy;
        }

        /// <summary>
        /// Gets the display names for all instrument modules
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="recursively">if set to <c>true</c> [get recursively].</param>
        /// <param name="ignoreFromDetected">if set to <c>true</c> ignore modules.</param>
        /// <returns>the list of display names</returns>
        public static IEnumerable<string> GetModuleDisplayNames(this Instrument instrument, bool recursively = true, bool ignoreFromDetected = true)
        {
            var displayNames = new List<string>();
            // The recursion and detection flags are passed straight through, so the names follow
            // the order and filtering of GetInstrumentModules.
            foreach (var module in instrument.GetInstrumentModules(recursively, ignoreFromDetected))
            {
                // Every name is resolved against the same product id, taken from the instrument's
                // InstrumentType.
                displayNames.Add(module.GetModuleDisplayName(true, instrument.InstrumentType.ProductId));
            }

            return displayNames;
        }
        
        /// <summary>
        /// Determines whether [can execute state] [the specified state].
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>
        ///   <c>true</c> if [can execute state]; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanExecute(this InstrumentState state)
        {
            // Only these three states allow execution. Every other state, including any added to
            // the enum later, falls through to false.
            switch (state)
            {
                case InstrumentState.Initialized:
                case InstrumentState.UserControl:
                case InstrumentState.StartupChecksFailed:
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// ORs together the technology flags of measurement modules only, so the result is None
        /// when there are none. For example, one module with PhotometricFilter and another with
        /// FluorometricExcitationFilter give a value with both flags set.
        /// </summary>
        public static MeasurementTechnologyTypes GetMeasurementTechnologyTypes(this Instrument instrument)
        {
            var measurementTechnologiesTypes = MeasurementTechnologyTypes.None;

            foreach (var module in instrument.GetInstrumentModules().Where(m => m.InstrumentModuleType == InstrumentModuleType.MeasurementModule))
            {
                measurementTechnologiesTypes |= module.MeasurementTechnologyTypes;
            }

            return measurementTechnologiesTypes;
        }

        /// <summary>
        /// Same fold as GetMeasurementTechnologyTypes, but over MeasurementMethods. Other module
        /// types contribute nothing.
        /// </summary>
        public static MeasurementMethods GetMeasurementMethods(this Instrument instrument)
        {
            var methods = MeasurementMethods.None;
            
            foreach (var module in instrument.GetInstrumentModules().Where(m => m.InstrumentModuleType == InstrumentModuleType.MeasurementModule))
            {
                methods |= module.MeasurementMethods;
            }

            return methods;
        }

        public static PlateAdapter GetPlateAdapter(this Instrument instrument)
        {
            PlateAdapter adapter = null;
            // Only plate chamber modules count. The first one holding an adapter wins, and null is
            // returned when none holds one.
            var module = instrument.GetInstrumentModules().FirstOrDefault(i => (i.InstrumentModuleType == InstrumentModuleType.PlateChamber) && (i.PlateAdapter != null));
            if (module != null)
            {
                adapter = module.PlateAdapter;
            }
            
            return adapter;
        }

        /// <summary>
        /// Compares only the top-level InstrumentModules lists as multisets using IsEqual, so order
        /// does not matter and sub-modules are not considered. Each module of b consumes one
        /// matching module of a. For example, a = {X, X} and b = {X} leaves one X unmatched in
        /// aModules, so the result is false.
        /// </summary>
        public static bool AreModulesEqual(this Instrument a, Instrument b)
        {
            var aModules = a.InstrumentModules.ToList();
            foreach (var bMod in b.InstrumentModules.ToList())
            {
                var modMatch = aModules.FirstOrDefault(m => m.IsEqual(bMod));
                if (modMatch != null)
                {
                    // Removing the match keeps it from pairing with a second, equal module of b.
                    aModules.Remove(modMatch);
                }
                else
                {
                    return false;
                }
            }

            // Leftover modules in a mean a has more modules than b, so the two are not equal.
            if (aModules.Count > 0)
            {
                return false;
            }
            return true;
        }

        public static IEnumerable<IDispenserParameters> GetDispenserParameters(this Instrument instrument)
        {
            var parameters = new List<IDispenserParameters>();
            // One entry is added per dispenser module, in module order. The list is empty when no
            // dispenser is present.
            foreach (var module in instrument.GetInstrumentModules())
            {
                if (module.InstrumentModuleType == InstrumentModuleType.Dispenser)
                {
                    parameters.Add(module.GetDispenserParameters());
                }
            }

            return parameters;
        }

        /// <summary>
        /// Returns a newly built list on each call. In recursive mode, each non-null top-level
        /// module is added unless a module with the same Id is already in the list. Its sub-modules
        /// are then collected into that same list. In non-recursive mode, the non-null top-level
        /// modules are taken as they are, without the Id check. When ignoreFromDetected is true,
        /// the result is a lazy filter that hides modules with IsFromDetectionOnly.
        /// </summary>
        public static IEnumerable<InstrumentModule> GetInstrumentModules(this Instrument instrument, bool recursively = true, bool ignoreFromDetected = true)
        {
            var modules = new List<InstrumentModule>();
            var instrumentModules = instrument.InstrumentModules.ToList();
            if (recursively)
            {
                foreach (var m in instrumentModules.Where(x => x != null))
                {
                    // The Id check also sees modules added by earlier CollectSubModules calls, so
                    // a top-level module already collected as a sub-module is not added twice.
                    if (!modules.Any(s => s.Id == m.Id))
                    {
                        modules.Add(m);
                    }
                    // sub modules for the configuration that are not part of
                    // instrument's instrument modules list
                    m.CollectSubModules(modules, ignoreFromDetected);
                }
            }
            else
            {
                modules = instrumentModules.Where(x => x != null).ToList();
            }

            if (ignoreFromDetected)
            {
                // This filter is applied after collection, so it removes detection-only modules
                // whether or not CollectSubModules already skipped them.
                return modules.Where(m => !m.IsFromDetectionOnly);
            }

            return modules;
        }

        public static bool IsDispenserInstalled(this Instrument instrument, uint dispenser)
        {
            // True only for a dispenser module whose Dispenser number is set and equals the
            // requested number. Modules with no Dispenser value never match.
            return instrument.GetInstrumentModules().Any(s => ((s.InstrumentModuleType == InstrumentModuleType.Dispenser) && s.Dispenser.HasValue) && (s.Dispenser.Value == dispenser));
        }

        public static IEnumerable<string> GetLuminoModuleSerialNumbers(this Instrument instrument)
        {
            // The serials are yielded lazily, in module order. Every call to the result re-reads
            // the modules.
            return instrument.GetInstrumentModules().Where(s => s.IsLuminoModule()).Select(s => s.SerialNumber);
        }

        public static bool IsLuminoModuleCalibrated(this Instrument instrument)
        {
            // True when no lumino module lacks a CalibrationDate. This also returns true when the
            // instrument has no lumino module at all.
            return !instrument.GetInstrumentModules().Any(s => s.IsLuminoModule() && !s.CalibrationDate.HasValue);
        }

        public static IEnumerable<Filter> GetLuminoFilters(this Instrument instrument)
        {
            // Skips lumino modules whose FilterContainers is null or empty, then flattens every
            // filter of every remaining container.
            return instrument.GetInstrumentModules().Where(s => s.IsLuminoModule() && (s.FilterContainers != null) && (s.FilterContainers.Count > 0)).SelectMany(s => s.FilterContainers).SelectMany(c => c.Filters);
        }

        public static IEnumerable<Filter> GetInstrumentFilters(this Instrument instrument)
        {
            // Same flattening as GetLuminoFilters, but over all modules regardless of type.
            return instrument.GetInstrumentModules().Where(s => s.FilterContainers != null && (s.FilterContainers.Count > 0)).SelectMany(s => s.FilterContainers).SelectMany(c => c.Filters);
        }

        /// <summary>
        /// True only when every given serial belongs to some lumino module. An empty serialNumbers
        /// sequence returns false because result starts as false. For example, with {"A", "B"} and
        /// only A installed, result becomes true, then false, and the loop stops.
        /// </summary>
        public static bool CheckLuminoModulesPresent(this Instrument instrument, IEnumerable<string> serialNumbers)
        {
            var result = false;

            foreach (var serial in serialNumbers)
            {
                // The module list is rebuilt for each serial, so the cost grows with the number of
                // serials times the number of modules.
                if (instrument.GetInstrumentModules().Where(s => s.IsLuminoModule()).Any(s => s.SerialNumber == serial))
                {
                    result = true;
                }
                else
                {
                    result = false;
                    // The first missing serial decides the result, so later serials are not
                    // checked.
                    break;
                }
            }

            return result;
        }

        public static bool IsMultipointPossible(this Instrument instrument)
        {
            // Uses the OR of all measurement modules' methods, so a single
            // fluorometric-below-plate module enables multipoint.
            var methods = instrument.GetMeasurementMethods();
        
            // multipoint only supported with fluorometric
            return methods.HasFlag(MeasurementMethods.FluorometricBelowPlate);
        }

        public static bool HasModuleWithFluoroPolarizationMeasurementType(this Instrument instrument)
        {
            foreach (var module in instrument.GetInstrumentModules())
            {
                if (module.InstrumentModuleType == InstrumentModuleType.MeasurementModule)
                {
                    // Any one of the four polarisation flags on a measurement module is enough.
                    if (module.MeasurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationExcitationFilter)
                        || module.MeasurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationEmissionFilter)
                        || module.MeasurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationEmissionMonochromator)
                        || module.MeasurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationExcitationMonochromator))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static bool HasModuleWithSpectralMeasurementType(this Instrument instrument)
        {
            foreach (var module in instrument.GetInstrumentModules())
            {
                // Only measurement modules are checked. Spectral support is decided by
                // HasMonochromatorMeasurement on their combined technology flags.
                if (module.InstrumentModuleType == InstrumentModuleType.MeasurementModule && module.MeasurementTechnologyTypes.HasMonochromatorMeasurement())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds measurement step types with Filter as the preferred optics. A technology that has
        /// filter optics therefore gets its filter step but not its multi-wavelength step. A
        /// technology with only monochromator optics still gets the multi-wavelength step. Then
        /// each dispenser module adds Dispense, and each plate chamber adds the drawer and shake
        /// steps. A step type may be passed to rules more than once when several such modules
        /// exist.
        /// </summary>
        public static void CollectProtocolRules(this Instrument instrument, IProtocolRules rules)
        {
            foreach (var stepType in GetSupportedMeasurementSteps(instrument.GetMeasurementTechnologyTypes(), OpticsType.Filter))
            {
                rules.AddStepType(stepType);
            }

            foreach (var module in instrument.GetInstrumentModules())
            {
                if (module.InstrumentModuleType == InstrumentModuleType.Dispenser)
                {
                    rules.AddStepType(StepType.Dispense);
                }

                if (module.InstrumentModuleType == InstrumentModuleType.PlateChamber)
                {
                    rules.AddStepType(StepType.CloseDrawer);
                    rules.AddStepType(StepType.OpenDrawer);
                    rules.AddStepType(StepType.Shake);
                }
            }
        }

        /// <summary>
        /// The three checks are independent, so any combination of the three result steps may be
        /// added.
        /// </summary>
        public static void CollectResultRules(this Instrument instrument, IResultRules rules)
        {
            if (instrument.HasModuleWithSpectralMeasurementType())
            {
                rules.AddStepType(StepType.SpectralReduction);
            }
            // Spectral reduction needs monochromator measurements, anisotropy needs a polarisation
            // flag, and multipoint reduction needs FluorometricBelowPlate methods.
            if (HasModuleWithFluoroPolarizationMeasurementType(instrument))
            {
                rules.AddStepType(StepType.Anisotropy);
            }
            if (instrument.IsMultipointPossible())
            {
                rules.AddStepType(StepType.MultipointReduction);
            }
        }

        public static void CollectMeasurementMethods(this Instrument instrument, IInsturmentCapability rules)
        {
            // Clears first, so the capability ends up holding exactly the methods of the current
            // measurement modules and nothing from earlier calls.
            rules.ClearMeasurementMethods();
            instrument.GetInstrumentModules().Where(m => m.InstrumentModuleType == InstrumentModuleType.MeasurementModule).ToList().ForEach(m => rules.AddMeasurementMethods(m.MeasurementMethods));
        }

        public static IEnumerable<InstrumentModule> GetFilterModules(this Instrument instrument)
        {
            // Selects any module, of any type, whose technology flags report a filter measurement.
            return instrument.GetInstrumentModules().Where(m => m.MeasurementTechnologyTypes.HasFilterMeasurement());
        }

        public static IList<Filter> GetFilters(this Instrument instrument, InstrumentModuleType moduleType, FilterContainerType containerType)
        {
            // Picks the first container of the requested type among all modules of the requested
            // type. An empty new list is returned when there is none; otherwise the container's
            // own Filters list is returned.
            var filterContainer = instrument.GetInstrumentModules(true, true).Where(x => x.InstrumentModuleType == moduleType).SelectMany(x => x.FilterContainers).Where(x => x.Type == containerType).FirstOrDefault();
            if (filterContainer == null)
            {
                return new List<Filter>();
            }

            return filterContainer.Filters;
        }
        public static IList<FilterPair> GetFilterPairs(this Instrument instrument, InstrumentModuleType moduleType )
        {
            // Takes the container list of the first module of the requested type that has at least
            // one filter pair container.
            var filterPairContainer = instrument.GetInstrumentModules(true, true).Where(x => x.InstrumentModuleType == moduleType && x.FilterPairContainers.Count >0).Select(x => x.FilterPairContainers).FirstOrDefault();
            // Covers both cases: no module found, and a first container entry that is null.
            if (filterPairContainer == null || filterPairContainer.FirstOrDefault() == null)
            {
                return new List<FilterPair>();
            }

            // Only the first container of that module is used, even if it has more.
            return filterPairContainer.First().FilterPairs;
        }
        public static IList<FilterContainer> GetFilterContainers(this Instrument instrument)
        {
            // Collects the filter containers of every module that GetFilterModules selects.
            return instrument.GetFilterModules().SelectMany(x => x.FilterContainers).ToList();
        }
        public static IList<FilterPairContainer> GetFilterPairContainers(this Instrument instrument)
        {
            // Collects the filter pair containers of the same modules that GetFilterContainers
            // uses.
            var filterPairContainers = instrument.GetFilterModules().SelectMany(x => x.FilterPairContainers).ToList();
            return filterPairContainers ?? new List<FilterPairContainer>();
        }

        public static bool IsIncubatorInstalled(this Instrument instrument)
        {
            // Like the other Is…Installed checks, this uses the default GetInstrumentModules, so
            // sub-modules count and detection-only modules do not.
            return instrument.GetInstrumentModules().Any(m => m.InstrumentModuleType == InstrumentModuleType.Incubator);
        }

        public static bool IsGasControlInstalled(this Instrument instrument)
        {
            return instrument.GetInstrumentModules().Any(m => m.InstrumentModuleType == InstrumentModuleType.GasControlUnit);
        }

        public static bool IsCuvetteInstalled(this Instrument instrument)
        {
            return instrument.GetInstrumentModules().Any(m => m.InstrumentModuleType == InstrumentModuleType.CuvetteChamber);
        }

        public static bool IsBottomOpticsInstalled(this Instrument instrument)
        {
            // Whether a module counts as bottom optics is decided by IsBottomOpticsModule on each
            // module.
            return instrument.GetInstrumentModules().Any(m => m.IsBottomOpticsModule());
        }

        /// <summary>
        /// Holds the config lock while it copies the name, incubator set temperature and extra
        /// settings from newInstrument. It then swaps two groups of modules: those with filter
        /// containers, and those with a dispenser number. The new modules are added as the same
        /// objects taken from newInstrument. Modules outside both groups are kept.
        /// </summary>
        public static void ReplaceWith(this Instrument instrument, Instrument newInstrument)
        {
            instrument.SetConfigLock(true);
            try
            {
                instrument.Name = newInstrument.Name;
                instrument.IncubatorSetTemperature = newInstrument.IncubatorSetTemperature;
                instrument.ExtraSettings = newInstrument.ExtraSettings;

                // Clear filter modules:
                instrument.InstrumentModules.Where(i => i.FilterContainers.Count > 0).ToList().ForEach(m => instrument.InstrumentModules.Remove(m));
                // Removal runs before adding, so modules just brought over from newInstrument are
                // not removed in the same step. Both sides are materialized with ToList so
                // InstrumentModules is never changed while it is being enumerated.
                newInstrument.InstrumentModules.Where(i => i.FilterContainers.Count > 0).ToList().ForEach(m => instrument.InstrumentModules.Add(m));

                // replace dispenser in instrument with dispenser from new instrument
                instrument.InstrumentModules.Where(i => i.Dispenser.HasValue).ToList().ForEach(m => instrument.InstrumentModules.Remove(m));
                // A module added in the filter step that also has a dispenser number is removed
                // here and added again, so it ends up in the list once.
                newInstrument.InstrumentModules.Where(i => i.Dispenser.HasValue).ToList().ForEach(m => instrument.InstrumentModules.Add(m));
            }
            finally
            {
                // The lock is released also when an edit above throws.
                instrument.SetConfigLock(false);
            }
        }

        /// <summary>
        /// One (technology, optics) pair derived from a single flag. The constructor rejects None
        /// with ArgumentOutOfRangeException.
        /// </summary>
        private class MeasurementTechnologyItem
        {
            public MeasurementTechnologyItem(MeasurementSuperTechnologyType technologyType, OpticsType opticsType)
            {
                if (technologyType == MeasurementSuperTechnologyType.None)
                {
                    throw new ArgumentOutOfRangeException(nameof(technologyType));
                }

                TechnologyType = technologyType;
                OpticsType = opticsType;
            }

            public MeasurementSuperTechnologyType TechnologyType { get; private set; }
            public OpticsType OpticsType { get; private set; }
        }

        /// <summary>
        /// Merged view of a single technology, recording which optics kinds were found among its
        /// items. The availability flags start false and are set by
        /// GetSupportedMeasurementTechnologies.
        /// </summary>
        private class MeasurementTechnologyInfo
        {
            public MeasurementTechnologyInfo(MeasurementSuperTechnologyType technologyType)
            {
                if (technologyType == MeasurementSuperTechnologyType.None)
                {
                    throw new ArgumentOutOfRangeException(nameof(technologyType));
                }

                TechnologyType = technologyType;
            }

            public MeasurementSuperTechnologyType TechnologyType { get; private set; }
            public bool MonochromatorOpticsAvailable { get; set; }
            public bool FilterOpticsAvailable { get; set; }
        }

        /// <summary>
        /// Optics kind used only inside this class to choose step types.
        /// </summary>
        private enum OpticsType
        {
            Monochromator,
            Filter
        };

        /// <summary>
        /// Emits one item for each set flag, in a fixed order. Excitation and emission flags of the
        /// same technology and optics produce duplicate pairs. For example,
        /// FluorometricExcitationFilter and FluorometricEmissionFilter both give (Fluorometric,
        /// Filter). These duplicates are merged later per technology.
        /// </summary>
        private static IEnumerable<MeasurementTechnologyItem> GetMeasurementTechnologyInfo(MeasurementTechnologyTypes technologyTypes)
        {
            List<MeasurementTechnologyItem> items = new List<MeasurementTechnologyItem>();

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.PhotometricMonochromator))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.Photometric, OpticsType.Monochromator));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.PhotometricFilter))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.Photometric, OpticsType.Filter));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.FluorometricExcitationMonochromator))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.Fluorometric, OpticsType.Monochromator));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.FluorometricExcitationFilter))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.Fluorometric, OpticsType.Filter));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.FluorometricEmissionMonochromator))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.Fluorometric, OpticsType.Monochromator));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.FluorometricEmissionFilter))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.Fluorometric, OpticsType.Filter));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.LuminometricMonochromator))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.Lumino, OpticsType.Monochromator));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.LuminometricFilter))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.Lumino, OpticsType.Filter));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.TRFExcitationMonochromator))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.TRF, OpticsType.Monochromator));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.TRFExcitationFilter))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.TRF, OpticsType.Filter));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.TRFEmissionMonochromator))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.TRF, OpticsType.Monochromator));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.TRFEmissionFilter))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.TRF, OpticsType.Filter));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.AlphaMonochromator))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.Alpha, OpticsType.Monochromator));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.AlphaFilter))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.Alpha, OpticsType.Filter));
            }

            // Polarisation flags map to their own technology, which GetMeasurementStepType and
            // GetSpectrumMeasurementStepType then resolve to the fluorometric steps.
            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationExcitationMonochromator))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.FluoroPolarization, OpticsType.Monochromator));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationExcitationFilter))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.FluoroPolarization, OpticsType.Filter));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationEmissionMonochromator))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.FluoroPolarization, OpticsType.Monochromator));
            }

            if (technologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationEmissionFilter))
            {
                items.Add(new MeasurementTechnologyItem(MeasurementSuperTechnologyType.FluoroPolarization, OpticsType.Filter));
            }

            return items;
        }

        /// <summary>
        /// Maps a technology and optics to its single-point measurement step. Lumino uses one step
        /// for both optics, and fluorescence polarization is measured with the fluorometric steps.
        /// Combinations not listed end in ArgumentOutOfRangeException.
        /// </summary>
        private static StepType GetMeasurementStepType(MeasurementSuperTechnologyType technologyType, OpticsType opticsType)
        {
            switch (technologyType)
            {
                case MeasurementSuperTechnologyType.Photometric:
                    if (opticsType == OpticsType.Monochromator)
                    {
                        return StepType.PhotometricMultiWavelengthMeasurement;
                    }

                    if (opticsType == OpticsType.Filter)
                    {
                        return StepType.PhotometricFilterMeasurementStep;
                    }

                    break;
                case MeasurementSuperTechnologyType.Fluorometric:
                case MeasurementSuperTechnologyType.FluoroPolarization:
                    if (opticsType == OpticsType.Monochromator)
                    {
                        return StepType.FluorometricMultiWLMeasurement;
                    }

                    if (opticsType == OpticsType.Filter)
                    {
                        return StepType.FluorometricFilterMeasurement;
                    }

                    break;
                case MeasurementSuperTechnologyType.TRF:
                    if (opticsType == OpticsType.Monochromator)
                    {
                        return StepType.TRFMultiWLMeasurement;
                    }

                    if (opticsType == OpticsType.Filter)
                    {
                        return StepType.TRFFilterMeasurement;
                    }

                    break;
                case MeasurementSuperTechnologyType.Lumino:
                    if (opticsType == OpticsType.Monochromator)
                    {
                        return StepType.LuminometricMeasurement;
                    }

                    if (opticsType == OpticsType.Filter)
                    {
                        return StepType.LuminometricMeasurement;
                    } 
                    break;
                case MeasurementSuperTechnologyType.Alpha:
                    // Alpha has only a filter step, so the monochromator case breaks out to the
                    // throw at the end.
                    if (opticsType == OpticsType.Filter)
                    {
                        return StepType.AlphaFilterMeasurement;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            throw new ArgumentOutOfRangeException();
        }
        
        /// <summary>
        /// Spectrum steps exist only for these four technologies, fluorescence polarization using the
        /// fluorometric one. Any other technology throws.
        /// </summary>
        private static StepType GetSpectrumMeasurementStepType(MeasurementSuperTechnologyType technologyType)
        {
            switch (technologyType)
            {
                case MeasurementSuperTechnologyType.Photometric:
                    return StepType.PhotometricSpectrumMeasurement;
                case MeasurementSuperTechnologyType.Fluorometric:
                case MeasurementSuperTechnologyType.FluoroPolarization:
                    return StepType.FluorometricSpectrumMeasurement;
                case MeasurementSuperTechnologyType.TRF:
                    return StepType.TRFSpectrumMeasurement;
                case MeasurementSuperTechnologyType.Lumino:
                    return StepType.LuminometricSpectrumMeasurement;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Runs the three stages: flags to items, items to merged per-technology info, and info to
        /// step types. Results are collected in a HashSet, so a step produced by more than one
        /// technology appears once. For example, Fluorometric and FluoroPolarization with filter
        /// optics yield a single FluorometricFilterMeasurement. The set gives no ordering
        /// guarantee.
        /// </summary>
        private static IEnumerable<StepType> GetSupportedMeasurementSteps(MeasurementTechnologyTypes technologyTypes, OpticsType? preferredOptics)
        {
            var steps = new HashSet<StepType>();
            var technologyItems = GetMeasurementTechnologyInfo(technologyTypes);

            var measurementTechnologies = GetSupportedMeasurementTechnologies(technologyItems);

            foreach (var technologyInfo in measurementTechnologies)
            {
                foreach (var stepType in GetSupportedMeasurementStepTypes(technologyInfo, preferredOptics))
                {
                    steps.Add(stepType);
                }
            }

            return steps;
        }

        /// <summary>
        /// Merges items into one info per technology. For example,
        /// FluorometricExcitationMonochromator plus FluorometricEmissionFilter produce one
        /// Fluorometric info with both optics available.
        /// </summary>
        private static IEnumerable<MeasurementTechnologyInfo> GetSupportedMeasurementTechnologies(IEnumerable<MeasurementTechnologyItem> technologies)
        {
            var technologyInfoMap = new Dictionary<MeasurementSuperTechnologyType, MeasurementTechnologyInfo>();
            foreach (var item in technologies)
            {
                MeasurementTechnologyInfo technologyInfo;
                if (!technologyInfoMap.TryGetValue(item.TechnologyType, out technologyInfo))
                {
                    technologyInfo = new MeasurementTechnologyInfo(item.TechnologyType);
                    technologyInfoMap[item.TechnologyType] = technologyInfo;
                }

                switch (item.OpticsType)
                {
                    case OpticsType.Monochromator:
                        technologyInfo.MonochromatorOpticsAvailable = true;
                        break;
                    case OpticsType.Filter:
                        technologyInfo.FilterOpticsAvailable = true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return technologyInfoMap.Values;
        }

        /// <summary>
        /// The spectrum step, and for photometric the PLC step, are added whenever monochromator
        /// optics exist, even when the filter preference suppresses the multi-wavelength step. For
        /// example, Photometric with both optics and a Filter preference yields the spectrum, PLC
        /// and filter steps. Photometric with only a monochromator yields the multi-wavelength,
        /// spectrum and PLC steps, because the preference falls back to null.
        /// </summary>
        private static IEnumerable<StepType> GetSupportedMeasurementStepTypes(MeasurementTechnologyInfo technologyInfo, OpticsType? preferredOptics)
        {
            OpticsType? selectedOptics = SelectPreferredOpticsType(technologyInfo, preferredOptics);

            List<StepType> stepTypes = new List<StepType>();

            if (technologyInfo.MonochromatorOpticsAvailable)
            {
                // If we have an explicitly preferred optics mode and it's not
                // the one we're examining, we omit the step for this optics
                // mode. 
                if (!selectedOptics.HasValue || selectedOptics == OpticsType.Monochromator)
                {
                    stepTypes.Add(GetMeasurementStepType(technologyInfo.TechnologyType, OpticsType.Monochromator));
                }

                stepTypes.Add(GetSpectrumMeasurementStepType(technologyInfo.TechnologyType));

                if (technologyInfo.TechnologyType == MeasurementSuperTechnologyType.Photometric)
                {
                    stepTypes.Add(StepType.PLCMeasurement);
                }
            }

            if (technologyInfo.FilterOpticsAvailable)
            {
                // If we have an explicitly preferred optics mode and it's not
                // the one we're examining, we omit the step for this optics
                // mode. 
                if (!selectedOptics.HasValue || selectedOptics == OpticsType.Filter)
                {
                    stepTypes.Add(GetMeasurementStepType(technologyInfo.TechnologyType, OpticsType.Filter));
                }
            }

            return stepTypes;
        }

        /// <summary>
        /// Returns the preferred optics only when this technology actually has it. Otherwise it
        /// returns null, which lets every available optics kind contribute its step. With no
        /// preference, the result is null.
        /// </summary>
        private static OpticsType? SelectPreferredOpticsType(MeasurementTechnologyInfo technologyInfo, OpticsType? preferredOptics)
        {
            if (preferredOptics.HasValue)
            {
                if (preferredOptics == OpticsType.Monochromator && technologyInfo.MonochromatorOpticsAvailable)
                {
                    return OpticsType.Monochromator;
                }

                if (preferredOptics == OpticsType.Filter && technologyInfo.FilterOpticsAvailable)
                {
                    return OpticsType.Filter;
                }
            }

            return null;
        }
    }
}
