using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Domain.Resources;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Extension methods for <see cref="InstrumentModule"/>
    /// </summary>
    public static class InstrumentModuleExtensionMethods
    {
        /// <summary>
        /// Product ids compared with the productId argument of the display-name methods; a
        /// productId of 0 matches none of them.
        /// </summary>
        private const short ProductIdFluorstar = 374;
        private const short ProductIdPolarstar = 392;
        private const short ProductIdLumiStars = 3020;
        private const short ProductIdLumiSensStar = 3001;

        /// <summary>
        /// Returns measurement technologies of this module, including the supported measurement technologies of all child modules (recursive)
        /// </summary>
        /// <param name="module">Root module</param>
        public static MeasurementTechnologyTypes GetMeasurementTechnologyTypes(this InstrumentModule module)
        {
            var flags = module.MeasurementTechnologyTypes;

            // The recursive walk skips modules flagged IsFromDetectionOnly, so their flags are not
            // added here.
            foreach (var subModule in GetInstrumentSubModules(module))
            {
                // Bitwise OR accumulates flags; a child can add technologies but never remove one
                // the root already has.
                flags = flags | subModule.MeasurementTechnologyTypes;
            }

            return flags;
        }

        /// <summary>
        /// Returns measurement methods of this module, including the supported measurement methods of all child modules (recursive)
        /// </summary>
        /// <param name="module">Root module</param>
        public static MeasurementMethods GetMeasurementMethods(this InstrumentModule module)
        {
            var flags = module.MeasurementMethods;

            foreach (var subModule in GetInstrumentSubModules(module))
            {
                flags = flags | subModule.MeasurementMethods;
            }

            return flags;
        }

        /// <summary>
        /// Finds the matching module <see cref="IsMatch(Brimerel.MIP.Platform.Domain.InstrumentModule,Brimerel.MIP.Platform.Domain.InstrumentModule)"/> from a list.
        /// </summary>
        /// <param name="module">Module to match</param>
        /// <param name="modules">List of modules</param>
        public static InstrumentModule FindMatching(this InstrumentModule module, IEnumerable<InstrumentModule> modules)
        {
            // Returns the first match in enumeration order, or null when none matches, including
            // for an empty list.
            return modules.FirstOrDefault(m => m.IsMatch(module));
        }

        /// <summary>
        /// Checks if modules are matching. See remarks for more details.
        /// </summary>
        /// <param name="a">Module A</param>
        /// <param name="b">Module B</param>
        /// <remarks>
        /// When matching module types, the unique properties are used:
        /// <list type="bullet">
        ///   <item>
        ///      <term>Incubator</term>
        ///      <description>-</description>
        ///   </item>
        ///   <item>
        ///      <term>PlateChamber</term>
        ///      <description>-</description>
        ///   </item>
        ///   <item>
        ///      <term>CuvetteChamber</term>
        ///      <description>-</description>
        ///   </item>
        ///   <item>
        ///      <term>Dispenser</term>
        ///      <description>Dispenser number</description>
        ///   </item>
        ///   <item>
        ///      <term>GasControlUnit</term>
        ///      <description>-</description>
        ///   </item>
        ///   <item>
        ///      <term>MeasurementModule</term>
        ///      <description>Serial number, technologies and methods</description>
        ///   </item>
        /// </list>
        /// </remarks>
        public static bool IsMatch(this InstrumentModule a, InstrumentModule b)
        {
            // Type must agree first; the type-specific checks below read only a's type, which is
            // safe because both types are now equal.
            if (a.InstrumentModuleType != b.InstrumentModuleType)
                return false;

            if (a.InstrumentModuleType == InstrumentModuleType.Dispenser)
            {
                // Dispenser is a nullable number, so two dispensers with no number set match each
                // other.
                if (a.Dispenser != b.Dispenser)
                    return false;
            }

            if (a.InstrumentModuleType == InstrumentModuleType.MeasurementModule)
            {
                // Flag enums are compared exactly, so a module with one extra technology or method
                // does not match.
                if (a.MeasurementMethods != b.MeasurementMethods ||
                    a.MeasurementTechnologyTypes != b.MeasurementTechnologyTypes ||
                    a.SerialNumber != b.SerialNumber)
                {
                    return false;
                }
            }

            // Incubator, plate chamber, cuvette chamber and gas control unit match on type alone,
            // so two of the same type always match.
            return true;
        }

        /// <summary>
        /// Checks if modules are equal, see remarks for details. 
        /// </summary>
        /// <param name="a">Module A</param>
        /// <param name="b">Module B</param>
        /// <remarks>
        /// <para>Comparing matches them (<see cref="IsMatch"/>) too. When matching modules all child modules (if any) must match too using same recursive match routine. Also the number of child modules must be same.</para>
        /// <para>Additional checks are used for comparing all other properties than <see cref="IsMatch"/> check:</para>
        /// <list type="bullet">
        ///   <item>
        ///      <term>Incubator</term>
        ///      <description>-</description>
        ///   </item>
        ///   <item>
        ///      <term>PlateChamber</term>
        ///      <description>Compares plate adapter if defined</description>
        ///   </item>
        ///   <item>
        ///      <term>CuvetteChamber</term>
        ///      <description>-</description>
        ///   </item>
        ///   <item>
        ///      <term>Dispenser</term>
        ///      <description>Syringe size, tip type and pull-back volume</description>
        ///   </item>
        ///   <item>
        ///      <term>GasControlUnit</term>
        ///      <description>-</description>
        ///   </item>
        ///   <item>
        ///      <term>MeasurementModule</term>
        ///      <description>Serial number, technologies, methods, filters and filter pairs</description>
        ///   </item>
        /// </list>
        /// </remarks>
        public static bool IsEqual(this InstrumentModule a, InstrumentModule b)
        {
            // Equality implies a match, so IsEqual(a, b) is never true where IsMatch(a, b) is
            // false.
            if (!IsMatch(a, b))
                return false;

            // check unique string values
            if (a.Name != b.Name || a.Description != b.Description)
            {
                // Ordinal string comparison; case differences make the modules unequal.
                return false;
            }
            
            // module specific checks
            if (a.InstrumentModuleType == InstrumentModuleType.Dispenser)
            {
                if (a.SyringeSize != b.SyringeSize || a.TipType != b.TipType || a.PullBackVolume != b.PullBackVolume)
                {
                    return false;
                }
            }

            if (a.InstrumentModuleType == InstrumentModuleType.PlateChamber)
            {
                // Both adapters must be absent or both present; only then are the adapter numbers
                // compared.
                if (a.PlateAdapter != null && b.PlateAdapter == null)
                {
                    return false;
                }

                if (a.PlateAdapter == null && b.PlateAdapter != null)
                {
                    return false;
                }

                if (a.PlateAdapter != null && b.PlateAdapter != null && a.PlateAdapter.Number != b.PlateAdapter.Number)
                {
                    return false;
                }
            }

            if (a.InstrumentModuleType == InstrumentModuleType.MeasurementModule)
            {
                // Multiset comparison: each b container consumes one equal a container, so
                // duplicates count and order is irrelevant. For example a = {F1, F1} and b = {F1}
                // fails because one F1 is left over.
                var aFilterContainers = a.FilterContainers.ToList();

                foreach (var bContainer in b.FilterContainers.ToList())
                {
                    var filter = aFilterContainers.FirstOrDefault(f => f.IsEqual(bContainer));

                    if (filter != null)
                    {
                        // Removing the found container stops it from being matched twice by
                        // duplicates in b.
                        aFilterContainers.Remove(filter);
                    }
                    else
                    {
                        return false;
                    }
                }

                // Leftovers mean a has more containers than b.
                if (aFilterContainers.Count > 0)
                {
                    return false;
                }
            }

            if (a.InstrumentModuleType == InstrumentModuleType.MeasurementModule)
            {
                // Same multiset comparison as the filter containers, applied to the filter pairs.
                var aFilterPairContainers = a.FilterPairContainers.ToList();

                foreach (var bContainer in b.FilterPairContainers.ToList())
                {
                    var filterPair = aFilterPairContainers.FirstOrDefault(f => f.IsEqual(bContainer));

                    if (filterPair != null)
                    {
                        aFilterPairContainers.Remove(filterPair);
                    }
                    else
                    {
                        return false;
                    }
                }

                if (aFilterPairContainers.Count > 0)
                {
                    return false;
                }

            }


            // check child modules
            var subModules = a.InstrumentModules.ToList();

            // Children are compared with IsEqual recursively, so the whole subtree must agree;
            // order of children does not matter but their count does.
            foreach (var bSub in b.InstrumentModules.ToList())
            {
                // Direct children are read here without the IsFromDetectionOnly filter, unlike
                // GetInstrumentSubModules.
                var subModule = subModules.FirstOrDefault(m => m.IsEqual(bSub));

                if (subModule != null)
                {
                    subModules.Remove(subModule);
                }
                else
                {
                    return false;
                }
            }

            if (subModules.Count > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary> Returns true if module has lumino measurement technology. </summary>
        public static bool IsLuminoModule(this InstrumentModule module)
        {
            if (module.InstrumentModuleType == InstrumentModuleType.MeasurementModule &&
                module.MeasurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.LuminometricFilter))
            {
                return true;
            }

            return false;
        }

        /// <summary> Returns true if module has LAT TRF technologies and methods. </summary>
        public static bool IsLATTRFModule(this InstrumentModule module)
        {
            if (module.InstrumentModuleType == InstrumentModuleType.MeasurementModule)
            {
                // Either TRF filter technology is enough, but the lumino-optics TRF method is also
                // required.
                if (module.MeasurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.TRFEmissionFilter) ||
                    module.MeasurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.TRFExcitationFilter))
                {
                    if (module.MeasurementMethods.HasFlag(MeasurementMethods.TRFUsingLuminoOptics))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary> Returns true if module has alpha technology and method defined. </summary>
        public static bool IsLATAlphaModule(this InstrumentModule module)
        {
            if (module.InstrumentModuleType == InstrumentModuleType.MeasurementModule &&
                module.MeasurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.AlphaFilter) && 
                module.MeasurementMethods.HasFlag(MeasurementMethods.Alpha))
            {
                return true;
            }

            return false;
        }

        /// <summary> Returns true if module has bottom optics technology measurements </summary>
        public static bool IsBottomOpticsModule(this InstrumentModule module)
        {
            if (module.InstrumentModuleType == InstrumentModuleType.MeasurementModule)
            {
                // Any one of the three below-plate methods qualifies.
                if (module.MeasurementMethods.HasFlag(MeasurementMethods.FluorometricBelowPlate) ||
                    module.MeasurementMethods.HasFlag(MeasurementMethods.TRFBelowPlate) ||
                    module.MeasurementMethods.HasFlag(MeasurementMethods.TRFDecayBelowPlate))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary> Returns true if module has top optics technology measurements. </summary>
        public static bool IsTopOpticsModule(this InstrumentModule module)
        {
            if (module.InstrumentModuleType == InstrumentModuleType.MeasurementModule)
            {
                if (module.MeasurementMethods.HasFlag(MeasurementMethods.FluorometricAbovePlateMeasurement) ||
                    module.MeasurementMethods.HasFlag(MeasurementMethods.TRFAbovePlate) ||
                    module.MeasurementMethods.HasFlag(MeasurementMethods.TRFDecayAbovePlate))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets submodules recursively or only one tree level down.
        /// </summary>
        /// <param name="module">On which module</param>
        /// <param name="recursively">If true then search in all levels of subtrees, otherrise return only first level submodules</param>
        /// <param name="ignoreFromDetected">If true then ignore modules with <see cref="InstrumentModule.IsFromDetectionOnly"/> true.</param>
        public static IEnumerable<InstrumentModule> GetInstrumentSubModules(this InstrumentModule module, bool recursively = true, bool ignoreFromDetected = true)
        {
            // The recursive path returns a list with duplicates removed by Id and null children
            // dropped; the one-level path returns a lazy query that keeps nulls and duplicates.
            if (recursively)
            {
                var modules = new List<InstrumentModule>();

                CollectSubModules(module, modules, ignoreFromDetected);

                return modules;
            }

            if (ignoreFromDetected)
            {
                // Deferred query, so it reflects later changes to module.InstrumentModules.
                return module.InstrumentModules.Where(m => !m.IsFromDetectionOnly);
            }

            return module.InstrumentModules;
        }

        /// <summary>
        /// Collects module and all childrens modules to given list without duplicates.
        /// </summary>
        /// <param name="module">Root module</param>
        /// <param name="modules">List for collecting modules</param>
        /// <param name="ignoreFromDetected">If true then ignore modules with <see cref="InstrumentModule.IsFromDetectionOnly"/> true.</param>
        public static void CollectSubModules(this InstrumentModule module, List<InstrumentModule> modules, bool ignoreFromDetected = true)
        {
            List<InstrumentModule> checkedModule;

            if (ignoreFromDetected)
            {
                // Null children are skipped so the Id lookup and recursion below never reach a
                // null module.
                checkedModule = module.InstrumentModules.Where(x => x != null && !x.IsFromDetectionOnly).ToList();
            }
            else
            {
                checkedModule = module.InstrumentModules.Where(x => x != null).ToList();
            }

            foreach (var m in checkedModule)
            {
                // Deduplicates by Id, so the same module reached through two parents is added
                // once.
                if (!modules.Any(s => s.Id == m.Id))
                {
                    modules.Add(m);
                }
                // Recursion continues even for an already collected module, so a cycle in the tree
                // would not terminate.
                CollectSubModules(m, modules, ignoreFromDetected);
            }
        }

        /// <summary>
        /// Returns a string representing module, use for displaying module in GUI. 
        /// </summary>
        /// <param name="module">instrument module</param>
        /// <param name="addSerialNumber">if true then serial number is appended in the end (in brackets)</param>
        /// <param name="productId">if defined then name will be translated for the product if needed</param>
        public static string GetModuleDisplayName(this InstrumentModule module, bool addSerialNumber, short productId = 0)
        {
            string name;

            switch (module.InstrumentModuleType)
            {
                case InstrumentModuleType.Incubator:
                    name = Platform_Domain.InstrumentModule_Incubator;
                    break;
                case InstrumentModuleType.PlateChamber:
                    name = Platform_Domain.InstrumentModule_PlateChamber;
                    break;
                case InstrumentModuleType.CuvetteChamber:
                    name = Platform_Domain.InstrumentModule_CuvetteChamber;
                    break;
                case InstrumentModuleType.Dispenser:
                    // The resource string is a format template taking the dispenser number; a null
                    // number formats as empty text.
                    name = string.Format(Platform_Domain.InstrumentModule_Dispenser, module.Dispenser);
                    break;
                case InstrumentModuleType.GasControlUnit:
                    name = Platform_Domain.InstrumentModule_GasControlUnit;
                    break;
                case InstrumentModuleType.MeasurementModule:
                    // Can throw ArgumentOutOfRangeException for a lumino module with an
                    // unrecognised productId.
                    name = GetMeasurementModuleDisplayName(module, productId);
                    break;
                default:
                    name = Platform_Domain.UnknownText;
                    break;
            }

            // An empty or null serial number leaves the name without brackets.
            if (addSerialNumber && !string.IsNullOrEmpty(module.SerialNumber))
            {
                return $"{name} ({module.SerialNumber})";
            }

            return name;
        }


        /// <summary>
        /// Returns module name for measurement module type of module 
        /// </summary>
        /// <param name="module">instrument module</param>
        /// <param name="productId">if defined then name will be translated for the product if needed</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public static string GetMeasurementModuleDisplayName(this InstrumentModule module, short productId = 0)
        {
            if (module.InstrumentModuleType != InstrumentModuleType.MeasurementModule)
            {
                throw new System.ArgumentOutOfRangeException("Module is not measurementmodule");
            }

            // Order matters: a module with both bottom and top methods is always named as bottom
            // optics, and optics checks win over alpha, TRF and lumino.
            if (module.IsBottomOpticsModule())
            {
                if (productId == ProductIdFluorstar || productId == ProductIdPolarstar)
                {
                    return Platform_Domain.InstrumentModule_FluorometricFilter;
                }

                return Platform_Domain.InstrumentModule_BottomOptics;
            }

            // For these two products a top-optics module falls through to the alpha, TRF and
            // lumino checks.
            if (module.IsTopOpticsModule() && productId != ProductIdPolarstar && productId != ProductIdFluorstar)
            {
                return Platform_Domain.InstrumentModule_TopOptics;
            }

            if (module.IsLATAlphaModule())
            {
                return Platform_Domain.InstrumentModule_AlphaModule;
            }

            if (module.IsLATTRFModule())
            {
                return Platform_Domain.InstrumentModule_TrfModule;
            }

            if (module.IsLuminoModule())
            {
                // Two products have their own lumino name; any other productId, including the
                // default 0, gives the luminometric name.
                switch (productId)
                {
                    case ProductIdLumiStars:
                        return Platform_Domain.InstrumentModule_LAT;
                    case ProductIdLumiSensStar:
                        return Platform_Domain.InstrumentModule_LumiSens;
                    case ProductIdFluorstar:
                    case ProductIdPolarstar:
                    default:
                        return Platform_Domain.InstrumentModule_Luminometric;
                }
            }

            // Fallback for a measurement module that fits none of the categories above.
            return Platform_Domain.InstrumentModule_MeasurementModule;
        }

        /// <summary>
        /// Gets dispenser's parameters from dispenser module</summary>
        /// <param name="module">Dispenser module</param>
        /// <exception cref="System.Exception"></exception>
        public static IDispenserParameters GetDispenserParameters(this InstrumentModule module)
        {
            if (module.InstrumentModuleType == InstrumentModuleType.Dispenser)
            {
                // Every nullable setting must be present; any missing one ends at the generic
                // exception below.
                if (module.Dispenser.HasValue)
                {
                    if (module.Slope.HasValue)
                    {
                        if (module.StartSpeed.HasValue)
                        {
                            if (module.TopSpeed.HasValue)
                            {
                                if (module.AspirateSpeed.HasValue)
                                {
                                    if (module.CutOffSpeed.HasValue)
                                    {
                                        if (module.SyringeSize.HasValue)
                                        {
                                            if (module.TipType.HasValue)
                                            {
                                                if (module.TipPosition.HasValue)
                                                {
                                                    if (module.PullBackVolume.HasValue)
                                                    {
                                                        if (module.WhenSet.HasValue)
                                                        {
                                                            // Values are cast to uint without a range check, so
                                                            // a negative stored value wraps to a large number.
                                                            return new DispenserParameters((uint)module.Dispenser.Value,
                                                                (uint)module.Slope.Value, (uint)module.StartSpeed.Value,
                                                                (uint)module.TopSpeed.Value,
                                                                (uint)module.AspirateSpeed.Value,
                                                                (uint)module.CutOffSpeed.Value,
                                                                (uint)module.SyringeSize.Value,
                                                                (uint)module.TipType.Value, module.TipPosition.Value,
                                                                (uint)module.PullBackVolume.Value,
                                                                module.WhenSet.Value);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                throw new System.Exception("Not all dispense module parameters has been set.");
            }
            else
            {
                throw new System.Exception("Module is not a dispenser");
            }
        }
    }
} 
