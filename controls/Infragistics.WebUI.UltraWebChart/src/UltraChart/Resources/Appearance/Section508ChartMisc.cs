/*
 * Holds the alternative text for a chart's vertical and horizontal crosshair lines, and turns each
 * value into an alt attribute for image markup. Both values start as null, and Reset sets them to
 * the empty string. Either state counts as unset, so ShouldSerialize is true only when at least
 * one has text, and designers persist only those.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

using Infragistics.UltraChart.Resources;

namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>
	/// Contains attributes for Section508 compliance for individual charts.
	/// </summary>
	public class Section508ChartMisc : ChartAppearance
	{
		/// <summary>
		/// Creates a new instance of the Section508ChartMisc class.
		/// </summary>
		public Section508ChartMisc() : base()
		{
		}

		/// <summary>
		/// Null and empty both mean no alt text; the attribute getters and ShouldSerialize test for
		/// both.
		/// </summary>
		private string _crossHairVerticalAltFormatString = null;
		/// <summary>
		/// Gets/Sets the alt format string for CrossHairVertical Line. 
		/// </summary>
		[
		LocalizedDescription("Web_SR_1046"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute),
        NotifyParentProperty(true)
		]
		public string CrossHairVerticalAltFormatString
		{
			get
			{
				return _crossHairVerticalAltFormatString;
			}
			set
			{
				_crossHairVerticalAltFormatString = value;
			}
		}

		/// <summary>
		/// Persisted only when text is present, matching the attribute getter below, which emits
		/// nothing otherwise.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeCrossHairVerticalAltFormatString(){ return CrossHairVerticalAltFormatString != null && CrossHairVerticalAltFormatString.Length > 0; }
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetCrossHairVerticalAltFormatString(){ CrossHairVerticalAltFormatString = ""; }	
		
			
		private string _crossHairHorizontalAltFormatString = null;
		/// <summary>
		/// Gets/Sets the alt format string for CrossHairHorizontal Line.
		/// </summary>
		[
		LocalizedDescription("Web_SR_1047"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute),
        NotifyParentProperty(true)
		]
		public string CrossHairHorizontalAltFormatString
		{
			get
			{
				return _crossHairHorizontalAltFormatString;
			}
			set
			{
				_crossHairHorizontalAltFormatString = value;
			}
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeCrossHairHorizontalAltFormatString(){ return CrossHairHorizontalAltFormatString != null && CrossHairHorizontalAltFormatString.Length > 0; }
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetCrossHairHorizontalAltFormatString(){ CrossHairHorizontalAltFormatString = ""; }	


		/// <summary>
		/// Yields alt="text" plus a trailing space when set, for example "Horizontal" gives
		/// alt="Horizontal" followed by a space, and an empty string otherwise, so callers can
		/// concatenate it into a tag without checking. The value is inserted exactly as stored.
		/// </summary>
		internal string CrossHairHorizontalAltAttribute
		{
			get
			{
				if( CrossHairHorizontalAltFormatString != null && CrossHairHorizontalAltFormatString.Length > 0)
					return "alt=\"" + CrossHairHorizontalAltFormatString + "\" ";
				return "";
			}
		}

		internal string CrossHairVerticalAltAttribute
		{
			get
			{
				if( CrossHairVerticalAltFormatString != null && CrossHairVerticalAltFormatString.Length > 0)
					return "alt=\"" + CrossHairVerticalAltFormatString + "\" ";
				return "";
			}
		}

		/// <summary>
		/// Resets both strings to empty rather than null; ShouldSerialize treats the two states
		/// alike, so the object counts as unset after Reset.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void Reset(){ ResetCrossHairHorizontalAltFormatString(); ResetCrossHairVerticalAltFormatString(); }

		/// <summary>
		/// True as soon as either crosshair has text; Section508WebAppearance consults this to
		/// decide whether to persist the whole object.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerialize(){ return ShouldSerializeCrossHairHorizontalAltFormatString() || ShouldSerializeCrossHairVerticalAltFormatString(); }
	} // end public class Section508ChartMisc : ChartAppearance
}
