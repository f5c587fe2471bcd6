using System;
using System.ComponentModel;
using System.Web.UI;

using Infragistics.UltraChart.Resources;

namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>
	/// Contains attributes for Section508 compliance for individual charts.
	/// </summary>
	public class Section508ChartImage : Section508ChartItems
	{
		/// <summary>
		/// Creates a new instance of the Section508ChartImage class.
		/// </summary>
		public Section508ChartImage() : base()
		{
		}
		
		/// <summary>
		/// Empty by default, so no alt attribute is written until one is set.
		/// </summary>
		private string _AltFormatString = "";
		/// <summary>
		/// Gets/Sets the alt format string for BarChart, LineChart, AreaChart, TernaryChart, NumericAxis.  String can contain {0} wild cards that will be filled with "VALUE" and {1} field that will be filled with {specific chart item}.
		/// </summary>
		[
		LocalizedDescription("Web_SR_1041"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute),
        NotifyParentProperty(true)
		]
		public string AltFormatString
		{
			get
			{
				return _AltFormatString;
			}
			set
			{
				_AltFormatString = value;
			}
		}
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeAltFormatString(){ return _AltFormatString != null && _AltFormatString.Length > 0; }

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetAltFormatString(){ AltFormatString = ""; }	

		private string _DescriptionLinkUrl = "";
		/// <summary>
		/// Gets/Sets the link to the longdesc.  
		/// </summary>
		 [
		LocalizedDescription("Web_SR_1042"),
        NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public string DescriptionLinkUrl
		{
			get
			{
				return _DescriptionLinkUrl;
			}
			set
			{
				_DescriptionLinkUrl = value;
			}
		}
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeDescriptionLinkUrl() { return _DescriptionLinkUrl != null && _DescriptionLinkUrl.Length > 0; }

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetDescriptionLinkUrl(){ DescriptionLinkUrl = ""; }	
		

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public new void Reset()
		{ 
			// Base Reset clears the inherited title, longdesc and alt text, then this class's
			// three strings follow.
			base.Reset(); ResetDescriptionLinkUrl(); ResetAltFormatString(); ResetScrollImageAltFormatString(); 
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public new bool ShouldSerialize()
		{ 
			// AltFormatString is checked too, so a value set only there makes this object
			// serialize. ShouldSerializeLongDescUrl already runs inside base.ShouldSerialize.
			return base.ShouldSerialize() || ShouldSerializeLongDescUrl() || ShouldSerializeDescriptionLinkUrl() || ShouldSerializeScrollImageAltFormatString() || ShouldSerializeAltFormatString();
		}

		/// <summary>
		/// Returns a string describing a 508 object.
		/// </summary>
		/// <returns>A string containing the 508 attributes</returns>
		public override string ToString( ) 
		{
			return "508 attributes";
		}

		/// <summary>
		/// Starts as null while Reset sets it to empty; both count as unset in every check below.
		/// </summary>
		private string _scrollImageAltFormatString = null;
		/// <summary>
		/// Gets/Sets the alt format string for BarChart, LineChart, AreaChart, TernaryChart, NumericAxis.  String can contain {0} wild cards that will be filled with "VALUE" and {1} field that will be filled with {specific chart item}.
		/// </summary>
		[
		LocalizedDescription("Web_SR_1043"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute),
        NotifyParentProperty(true)
		]
		public string ScrollImageAltFormatString
		{
			get
			{
				return _scrollImageAltFormatString;
			}
			set
			{
				_scrollImageAltFormatString = value;
			}
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeScrollImageAltFormatString(){ return ScrollImageAltFormatString != null && ScrollImageAltFormatString.Length > 0; }
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetScrollImageAltFormatString(){ ScrollImageAltFormatString = ""; }	

		internal string ScrollImageAltAttribute
		{
			get
			{
				if( this.ScrollImageAltFormatString != null && this.ScrollImageAltFormatString.Length > 0)
					return "alt=\"" + ScrollImageAltFormatString + "\" ";
				return "";
			}
		}

		internal string AltAttribute
		{
			[EditorBrowsable(EditorBrowsableState.Never)]	
			get
			{
				if( _AltFormatString != null && _AltFormatString.Length > 0)
					return " alt=\"" + _AltFormatString + "\" ";
				return "";
			}
		}

		internal string DescriptionLinkTag
		{
			[EditorBrowsable(EditorBrowsableState.Never)]	
			get
			{
				if( DescriptionLinkUrl != null && DescriptionLinkUrl.Length > 0 )
				{
					// The URL is used both as the link target and as the visible link text,
					// unencoded.
					return "<a href=\"" + DescriptionLinkUrl + "\">" + DescriptionLinkUrl + "</a> ";
				}
				return "";
			}
		}

	} // end public class Section508ChartImage : Section508ChartItems
}
