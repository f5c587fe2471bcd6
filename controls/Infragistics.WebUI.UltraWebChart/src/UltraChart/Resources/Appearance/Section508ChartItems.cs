using System;
using System.ComponentModel;
using System.Web.UI;

using Infragistics.UltraChart.Resources;

namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>
	/// Contains attributes for Section508 compliance for individual charts.
	/// </summary>
	public class Section508ChartItems : ChartAppearance
	{
		/// <summary>
		/// Creates a new instance of the Section508ChartItems class.
		/// </summary>
		public Section508ChartItems() : base()
		{
		}
		
		/// <summary>
		/// Starts empty, so the title attribute is omitted until a value is set.
		/// </summary>
		private string _TitleFormatString = "";
		/// <summary>
		/// Gets/Sets the Title format string for a particular chart item.  String can contain {0} wild cards that will be filled with "TITLE" and {1} field that will be filled with {specific chart item}.
		/// </summary>
		[
		LocalizedDescription("Web_SR_1044"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.Attribute)
		] 
		public string TitleFormatString
		{
			get
			{
				return _TitleFormatString;
			}
			set
			{
				_TitleFormatString = value;
			}
		}
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeTitleFormatString()
		{
			// Null and empty both count as default, so neither is written to page markup.
			return (_TitleFormatString != null && _TitleFormatString.Length > 0);
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetTitleFormatString(){ TitleFormatString = ""; }	
		
		private string _LongDescUrl = "";
		/// <summary>
		/// Gets/Sets the link to the longdesc for a particular chart item.  
		/// </summary>
		 [
		LocalizedDescription("Web_SR_1045"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public string LongDescUrl
		{
			get
			{
				return _LongDescUrl;
			}
			set
			{
				_LongDescUrl = value;
			}
		}
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeLongDescUrl(){ return _LongDescUrl != ""; }

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetLongDescUrl(){ LongDescUrl = ""; }	

		private string _altTextFormatString = "";
		/// <summary>
		/// Gets/Sets the alt text for each image, legend item and crosshair line.  String can contain {0} wild cards that will be filled with {specific chart item}.
		/// </summary>
		 [
		LocalizedDescription("Web_SR_1041"),
		DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
        NotifyParentPropertyAttribute(true),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public string AltTextFormatString
		{
			get
			{
				return _altTextFormatString;
			}
			set
			{
				_altTextFormatString = value;
			}
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeAltTextFormatString(){ return AltTextFormatString != ""; }
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetAltTextFormatString(){ AltTextFormatString = ""; }	
		
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void Reset(){ ResetLongDescUrl(); ResetTitleFormatString();  ResetAltTextFormatString();}

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerialize(){ return ShouldSerializeLongDescUrl() || ShouldSerializeTitleFormatString() || ShouldSerializeAltTextFormatString(); }
		/// <summary>
		/// Returns a string describing a 508 object.
		/// </summary>
		/// <returns>A string containing the 508 attributes</returns>
		public override string ToString( ) 
		{
			return "508 attributes";
		}

		internal string TitleAttribute
		{
			[EditorBrowsable(EditorBrowsableState.Never)]	
			get
			{
				// Values are concatenated into the tag as they stand, with no HTML encoding, so a
				// quote in the string ends the attribute early.
				if( _TitleFormatString != null && _TitleFormatString.Length > 0 )
					return " title=\"" + _TitleFormatString + "\" ";
				return "";
			}
		}
		
		internal string LongDescAttribute
		{
			[EditorBrowsable(EditorBrowsableState.Never)]	
			get
			{
				if( _LongDescUrl != null && _LongDescUrl.Length > 0)
					return " longdesc=\"" + _LongDescUrl + "\" ";
				return "";
			}
		}
		
		internal string AltTextAttribute
		{
			[EditorBrowsable(EditorBrowsableState.Never)]	
			get
			{
				if( AltTextFormatString != null && AltTextFormatString.Length > 0)
					return "alt=\"" + AltTextFormatString + "\" ";
				return "";
			}
		}

	} // end public class Section508ChartItems : ChartAppearance
}
