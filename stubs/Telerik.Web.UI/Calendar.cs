// Stands in for Telerik.Web.UI.Calendar: the date-picker event arguments of the calendar controls.
using System;

namespace Telerik.Web.UI.Calendar
{
    public class SelectedDateChangedEventArgs : EventArgs
    {
        public SelectedDateChangedEventArgs(DateTime? oldDate, DateTime? newDate) { OldDate = oldDate; NewDate = newDate; }
        public DateTime? OldDate { get; private set; }
        public DateTime? NewDate { get; private set; }
    }
}
