using System;

namespace Brimerel.MIP.Platform.Domain
{
    public class PowerSave
    {
        public PowerSaveMode Mode { get; set; }

        public UInt32 UiDelay { get; set; }

        public static bool operator ==(PowerSave powerSaveA, PowerSave powerSaveB)
        {
            // Null on either side compares as not equal, so even two nulls are not equal through
            // ==.
            if ((object)powerSaveA == null || (object)powerSaveB == null)
                return false;

            return powerSaveA.Mode == powerSaveB.Mode
                && powerSaveA.UiDelay == powerSaveB.UiDelay;

        }

        public static bool operator !=(PowerSave powerSaveA, PowerSave powerSaveB)
        {
            // A null left operand makes != false whatever the right side is, so == and != can both
            // be false.
            if ((object)powerSaveA == null)
                return false;

            if ((object)powerSaveB == null)
                return true;

            return powerSaveA.Mode != powerSaveB.Mode
                || powerSaveA.UiDelay != powerSaveB.UiDelay;
            
        }

        /// <summary>
        /// Hash stays reference-based while Equals compares Mode and UiDelay, so equal instances
        /// can hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var objAsPowerSave = obj as PowerSave;
            // The == operator returns false whenever an operand is null, so this check never
            // returns true, even when obj is null or not a PowerSave.
            if (objAsPowerSave == default(PowerSave))
            {
                return false;
            }

            return this == objAsPowerSave;
            
        }
    }
}
