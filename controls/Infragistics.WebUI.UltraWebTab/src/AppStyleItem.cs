/*
 * Pairs a TabItem with a Style and an integer style ID in one holder whose three fields the
 * constructor fills.
 */
namespace Infragistics.WebUI.UltraWebTab
{
	using Infragistics.WebUI.Shared;

    /// <summary>
    /// Tab item structure
    /// </summary>
	internal class AppStyleItem
	{
        internal TabItem Item;

		internal Infragistics.WebUI.Shared.Style Style;

		internal int StyleID;

        /// <summary>
        /// Stores the arguments as given, with no null or range checks.
        /// </summary>
        internal AppStyleItem(TabItem item, Infragistics.WebUI.Shared.Style style, int styleID)
		{
            Item = item;
            Style = style;
            StyleID = styleID;
		}		
	}
}
