using System;

namespace Brimerel.MIP.Platform.Domain
{
    public class PowerSave
    {
        public PowerSaveMode Mode { get; set; }

        public UInt32 UiDelay { get; set; }

        public static bool operator ==(PowerSave powerSaveA, PowerSave powerSaveB)
        {
            // Two nulls are equal; null and a set value are not.
            if ((object)powerSaveA == null || (object)powerSaveB == null)
                return (object)powerSaveA == (object)powerSaveB;

            return powerSaveA.Mode == powerSaveB.Mode
                && powerSaveA.UiDelay == powerSaveB.UiDelay;

        }

        public static bool operator !=(PowerSave powerSaveA, PowerSave powerSaveB)
        {
            // A null left operand differs only from a set right operand, the opposite of ==.
            if ((object)powerSaveA == null)
                return (object)powerSaveB != null;

            if ((object)powerSaveB == null)
                return true;

            return powerSaveA.Mode != powerSaveB.Mode
                || powerSaveA.UiDelay != powerSaveB.UiDelay;
            
        }

        /// <summary>
        /// Hash of Mode and UiDelay, the values Equals compares, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Mode.GetHashCode() ^ UiDelay.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var objAsPowerSave = obj as PowerSave;
            // Null, or an object that is not a PowerSave, is not equal.
            if (objAsPowerSave == default(PowerSave))
            {
                return false;
            }

            return this == objAsPowerSave;
            
        }
    }
}
