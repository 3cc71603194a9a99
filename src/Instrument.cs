/*
 * Represents a configured measurement instrument with its type, modules, firmware version parts
 * and device settings, and joins the shared extract-and-diff scheme. Diff type-checks the argument
 * and delegates to EntityDiff, which compares every scalar field plus the InstrumentType reference
 * and the InstrumentModules collection. HasDispenser guards its module scan with a simple busy
 * flag: WaitConfigLock polls the flag under _configLock, then SetConfigLock raises it for the scan
 * and a finally block clears it. SetConfigLock is public, so other code can raise and clear the
 * same flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
    public class Instrument
      : Entity, IExtendedEntity<Instrument>
    {
        /// <summary>
        /// Flag that can be checked to see if any instrument settings are currently being edited / written.
        /// </summary>
        private bool _isConfigSetting = false;

        /// <summary>
        /// New instruments start with no modules and the Two_by_five auto-prime volume.
        /// </summary>
        public Instrument()
        {
            InstrumentModules = new List<InstrumentModule>();
            AutoPrimeSetting = AutoPrimeVolume.Two_by_five;
        }

        public virtual InstrumentType InstrumentType { get; set; }

        public virtual List<InstrumentModule> InstrumentModules { get; set; }

        public string Name { get; set; }

        public string CommProtocol { get; set; }

        public string SerialNumber { get; set; }

        public bool IsSimulator { get; set; }

        /// <summary>
        /// Determines whether this instance is a snapshot of the actual instrument 
        /// </summary>
        public bool IsSnapshot { get; set; }

        public int IncubatorSetTemperature { get; set; }

        public AutoPrimeVolume AutoPrimeSetting { get; set; }

        public string ExtraSettings { get; set; }

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public int Build { get; set; }
        /// <summary>
        /// Guards only the reads and writes of _isConfigSetting; it is not held while modules are
        /// scanned.
        /// </summary>
        private object _configLock = new object();

        /// <summary>
        /// The IsInstalledLuminoModules that returns the installed modules true or false.
        /// </summary>
        public bool IsInstalledLuminoModules
        {
            get
            {
                // True when at least one module returned by GetInstrumentModules(true) reports
                // IsLuminoModule; if no module qualifies, the result is false.
                return (this.GetInstrumentModules(true).Any(s => s.IsLuminoModule()));
            }
        }

        /// <summary>
        /// Extracts the extract.
        /// </summary>
        /// <returns></returns>
        public IList<IProperty> Extract()
        {
            // Name, IncubatorSetTemperature and ExtraSettings are not extracted, though EntityDiff
            // compares them.
            return new List<IProperty>
            {
                Property.Create("CommProtocol", CommProtocol),
                Property.Create("SerialNumber", SerialNumber),
                Property.Create("IsSimulator", IsSimulator),
                Property.Create("IsSnapshot", IsSnapshot),
                Property.Create("AutoPrimeSetting", AutoPrimeSetting),
                Property.Create("InstrumentType", InstrumentType, false),
                Property.Create("InstrumentModules", InstrumentModules, true),
                Property.Create("MajorVersion",MajorVersion),
                Property.Create("MinorVersion",MinorVersion),
                Property.Create("Build",Build)
          };
        }

        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // Null passes this check; entities of any other type raise ArgumentException.
            if (other != null && !(other is Instrument))
            {
                throw new ArgumentException(
                   string.Format(
                      "Parameter type {0} is not supported, {1} required.",
                      other.GetType().Name,
                      typeof(Instrument).Name),
                   "other");
            }

            return this.EntityDiff(other as Instrument);
        }

        /// <summary>
        /// Entities the diff.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public IList<IDiffProperty> EntityDiff(Instrument other)
        {
            var retval = new RejectNullList();

            if (other != null)
            {
                // and do the exact same for strings and other simple types
                retval.Add(DiffProperty.Create("Id", Id, other.Id));
                retval.Add(DiffProperty.Create("Name", Name, other.Name));
                retval.Add(DiffProperty.Create("CommProtocol", CommProtocol, other.CommProtocol));
                retval.Add(DiffProperty.Create("SerialNumber", SerialNumber, other.SerialNumber));
                retval.Add(DiffProperty.Create("IsSimulator", IsSimulator, other.IsSimulator));
                retval.Add(DiffProperty.Create("IsSnapshot", IsSnapshot, other.IsSnapshot));
                retval.Add(DiffProperty.Create("AutoPrimeSetting", AutoPrimeSetting, other.AutoPrimeSetting));
                retval.Add(DiffProperty.Create("InstrumentType", InstrumentType, other.InstrumentType, false));
                // The module list is compared with the flag true, the same value Extract passes
                // for it, while InstrumentType uses false in both places.
                retval.Add(DiffProperty.Create("InstrumentModules", InstrumentModules, other.InstrumentModules, true));
                retval.Add(DiffProperty.Create("IncubatorSetTemperature", IncubatorSetTemperature, other.IncubatorSetTemperature));
                retval.Add(DiffProperty.Create("ExtraSettings", ExtraSettings, other.ExtraSettings));
                retval.Add(DiffProperty.Create("MajorVersion",MajorVersion,other.MajorVersion));
                retval.Add(DiffProperty.Create("MinorVersion",MinorVersion,other.MinorVersion));
                retval.Add(DiffProperty.Create("Build",Build,other.Build));

            }
            else
            {
                // With no counterpart, only the module list is compared, against a null list typed
                // by the cast.
                retval.Add(DiffProperty.Create("InstrumentModules", InstrumentModules, (List<InstrumentModule>)null, true));
            }

            return retval;
        }

        public bool HasDispenser()
        {
            // Only these five product ids can report a dispenser; any other instrument type
            // returns false without touching the flag. InstrumentType must be set, since its
            // ProductId is read here.
            if (InstrumentType.ProductId == InstrumentIdentification.VARIOSKAN_PID ||
                InstrumentType.ProductId == InstrumentIdentification.VARIOSKANLUX_PID ||
                InstrumentType.ProductId == InstrumentIdentification.ASCENTBASE_PID ||
                InstrumentType.ProductId == InstrumentIdentification.FLUOROSKAN_PID ||
                InstrumentType.ProductId == InstrumentIdentification.LUMINOSKAN_PID)
            {
                // Lock the info settings (and wait till it is unlocked if already setting)
                if (!WaitConfigLock())
                {
                    // Reached when the flag stayed set past the default wait of about one second;
                    // the exception carries no message.
                    throw new System.Exception();
                }
                // Raised only after the wait succeeds, and cleared in the finally block even if
                // the module scan throws.
                SetConfigLock(true);
                try
                {
                    // Checks only the module type, so a single Dispenser module anywhere in
                    // InstrumentModules is enough.
                    return InstrumentModules.Any(m => m.InstrumentModuleType == InstrumentModuleType.Dispenser);
                }
                finally
                {
                    // Clears the flag again, also after an error, so waiting callers can continue.
                    SetConfigLock(false);
                }
            }

            return false;
        }

        /// <summary>
        /// Set info setting lock
        /// </summary>
        /// <param name="locked"></param>
        public void SetConfigLock(bool locked)
        {
            // Taking the same lock as WaitConfigLock makes each write visible to callers polling
            // there.
            lock (_configLock)
            {
                _isConfigSetting = locked;
            }
        }

        /// <summary>
        /// Wait until lock freed
        /// </summary>
        /// <param name="timeOutMs">Time to wait before stopping wait</param>
        /// <param name="sleepMs">Milliseconds to sleep between lock checks</param>
        /// <returns>True if not locked, false if locked and time out</returns>
        protected bool WaitConfigLock(int timeOutMs = 1000, int sleepMs = 10)
        {
            // With the defaults the flag is polled, and while it stays set the loop sleeps 10 ms
            // per round. The check currentWait > 1000 first holds after 101 sleeps, when
            // currentWait is 1010, so the call gives up after roughly a second and returns false.
            bool canExit = false;
            int currentWait = 0;

            do
            {
                lock (_configLock)
                {
                    canExit = !_isConfigSetting;
                }

                if (!canExit)
                {
                    if (currentWait > timeOutMs)
                    {
                        break;
                    }
                    Thread.Sleep(sleepMs);
                    // Math.Max keeps the counter growing when sleepMs is 0: Thread.Sleep(0) only
                    // yields, each round counts as 1, and the loop ends after 1001 rounds.
                    currentWait += Math.Max(sleepMs, 1);
                }
            } while (!canExit);

            // True means the flag was clear at the last check; the flag is not raised here, so the
            // caller sets it separately.
            return canExit;
        }
    }
}
