namespace Infragistics.WebUI.UltraWebTab
{
    using System;

    /// <summary>
    /// The WebTabEvent passed to all event handlers of the WebTab.
    /// </summary>
	public class WebTabEvent : EventArgs
	{
        /// <summary>
        /// Either tab may be null, because the constructor does not check its arguments. The only
        /// caller is inside this assembly.
        /// </summary>
        private Tab tab;
        private Tab previousSelectedTab;

        internal WebTabEvent(Tab tab, Tab previousSelectedTab)
		{
            this.tab = tab;
            this.previousSelectedTab = previousSelectedTab;
        }

        /// <summary>
        /// Gets the Tab in which the event occurred.
        /// </summary>
        public Tab Tab
        {
            get { return this.tab; }
        }

		/// <summary>
		/// Gets the Tab previously selected before the current one defined by Tab.
		/// </summary>
		public Tab PreviousSelectedTab
		{
			get { return this.previousSelectedTab; }
		}

		/// <summary>
		/// Gets any Data associated with an event that was originally defined
		/// for the Tab in which the event occurred (WebTabEvent.Tab).
		/// </summary>
		public object Data
		{
			// This reads Tag each time it is called, so a Tag changed after the event was raised
			// shows here.
			get 
			{
				// If there is no tab, Data is null rather than throwing.
				if(this.tab != null)
				{
					return this.tab.Tag;
				}

				return null;
			}
		}
	}
}
