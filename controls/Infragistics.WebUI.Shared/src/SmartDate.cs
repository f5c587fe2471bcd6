// A date/time value as the schedule controls take it (work-day start and end times, ...).
using System;

namespace Infragistics.WebUI.Shared
{
    [Serializable]
    public struct SmartDate : IComparable
    {
        /// <summary>
        /// The default struct holds DateTime.MinValue.
        /// </summary>
        private DateTime value;

        public SmartDate(DateTime value)
        {
            this.value = value;
        }

        public DateTime Value { get { return value; } }

        public SmartDate ToLocalTime() { return new SmartDate(value.ToLocalTime()); }

        public SmartDate ToUniversalTime() { return new SmartDate(value.ToUniversalTime()); }

        public int CompareTo(object obj)
        {
            // Another SmartDate compares by its date; any other object goes to DateTime.CompareTo,
            // which orders null first and throws ArgumentException for a non-DateTime.
            return obj is SmartDate ? value.CompareTo(((SmartDate)obj).value) : value.CompareTo(obj);
        }

        /// <summary>
        /// The two implicit conversions let a SmartDate and a DateTime stand in for each other
        /// without casts.
        /// </summary>
        public static implicit operator DateTime(SmartDate d) { return d.value; }

        public static implicit operator SmartDate(DateTime d) { return new SmartDate(d); }

        public override string ToString() { return value.ToString(); }
    }
}
