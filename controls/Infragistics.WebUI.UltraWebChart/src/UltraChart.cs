using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Util.Serialization;
using Infragistics.WebUI.Shared.Util;


namespace Infragistics.WebUI.UltraWebChart
{
	public partial class UltraChart : DataBoundControl, IChartComponent, IPostBackEventHandler, IGetClientSideEvents, IProvideDesignTimeHtml, ISupportPresetSerialization, IUltraLicensedComponent
	{
		#region Properties

			#region Public

				#region EnableScrollBar

		/// <summary>
		/// Indicates whether or not the chart supports scrolling.
		/// </summary>
		[LocalizedDescription("Web_SR_43")]
		[LocalizedCategory("Web_SR_1")]
		public bool EnableScrollBar
		{
			get
			{
				return mEnableScrollBar;
			}
			set
			{
				mEnableScrollBar = value;
			}
		}
		/// <summary>
		/// Serializes the EnableScrollBar property.
		/// </summary>
		protected bool ShouldSerializeEnableScrollBar()
		{
			// The property is written out only when it is true, since false is the reset value.
			return mEnableScrollBar;
		}
		/// <summary>
		/// Resets the EnableScrollBar property to its default value.
		/// </summary>
		public void ResetEnableScrollBar()
		{
			mEnableScrollBar = false;
		}

		#endregion

		#region JavaScriptFileName

		/// <summary>
		/// Sets or returns the URL of the JavaScript file that the control is to download on the client. It includes the path and name of the file, but not the
		/// domain. If left null or unset, the control will generate its own URL based on several factors for optimal compatibility in most environments. If specifying a complete 
		/// path for the JavaScriptFileName, the filename should be ig_webchart.js for the control to function properly.
		/// </summary>
		[LocalizedDescription("Web_SR_2")]
		[LocalizedCategory("LC_JavaScript")]
		[DefaultValue("")]
		public string JavaScriptFileName
		{
			get { return scriptURLpath; }
			set { scriptURLpath = value; }
		}

		#endregion

		#region ScrollBarImagesPrefix

		/// <summary>
		/// Gets/Sets prefix to add to scroll bar images to allow use of non English cultures.
		/// </summary>
		[LocalizedCategory("Web_SR_1")]
		[LocalizedDescription("ScrollBarImagesPrefix")]
		public string ScrollBarImagesPrefix
		{
			get			{				return _ScrollBarImagesPrefix;			}
			set			{				_ScrollBarImagesPrefix = value;			}
		}

		/// <summary>
		/// Serializes the ScrollBarImagesPrefix property.
		/// </summary>
		public bool ShouldSerializeScrollBarImagesPrefix()
		{
			// Null is the default, so any non-null prefix is persisted.
			return _ScrollBarImagesPrefix != null;
		}

		/// <summary>
		/// Resets the ScrollBarImagesPrefix property to its default value.
		/// </summary>
		public void ResetScrollBarImagesPrefix()
		{
			ScrollBarImagesPrefix = null;
		}

		#endregion
				#region JavaScriptEnabled

		/// <summary>
		/// Indicates if the chart will use JavaScript.
		/// </summary>
		[LocalizedCategory("LC_JavaScript")]
		[DefaultValue(true)]
		[LocalizedDescription("Web_SR_65")]
		public bool JavaScriptEnabled
		{
			get { return javaScriptEnabled; }
			set { javaScriptEnabled = value; }
		}



		#endregion

				#region Property Serialization


		/// <summary>
		/// Serializes the JavaScriptFileName property.
		/// </summary>
		protected bool ShouldSerializeJavaScriptFileName()
		{
			// The empty string is treated as the default value.
			return JavaScriptFileName != "";
		}

		/// <summary>
		/// Serializes the JavaScriptEnabled property.
		/// </summary>
		protected bool ShouldSerializeJavaScriptEnabled()
		{
			// The property is persisted only when it is false, matching the DefaultValue(true)
			// attribute.
			return ( this.JavaScriptEnabled != true );
		}

		
		/// <summary>
		/// Resets the JavaScriptFileName property to its default value.
		/// </summary>
		public void ResetJavaScriptFileName()
		{
			JavaScriptFileName = "";
		}

		/// <summary>
		/// Resets the JavaScriptEnabled property to its default value.
		/// </summary>
		public void ResetJavaScriptEnabled()
		{
			JavaScriptEnabled = true;
		}

				#endregion //Property Serialization

				#region ImageUrl
		/// <summary>
		/// URL of the web image to render.
		/// </summary>
		/// 
		/// <remarks>
		/// <p class="body"><b>Note:</b> This property has no effect on the control. Please use 
		/// <see cref="System.Web.UI.WebControls.WebControl.BackImageUrl">BackImageUrl</see>
		/// to accomplish the desired effect.
		/// </p>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string ImageUrl
		{
			get{ return imgurl; }
			set{ imgurl = value; }
		}

		#endregion

				#region ClientSideEvents

		/// <summary>
		/// A collection of properties that indicate what JavaScript functions to call in 
		/// response to certain events.
		/// </summary>
		[LocalizedDescription("Web_SR_3")]
		[LocalizedCategory("LC_Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public WebEventAppearance ClientSideEvents 
		{
			get { return webEventAppearance; }

			set
			{
				// A null value is replaced by a default instance, so
				// ShouldSerializeClientSideEvents and ResetClientSideEvents can rely on a non-null
				// object.
				if ( value == null )
					value = new WebEventAppearance();

				webEventAppearance = value;
			}
		}
		#region ClientSideEvent Property Serialization 

		/// <summary>
		/// Serializes the ClientSideEvents property.
		/// </summary>
		protected bool ShouldSerializeClientSideEvents()
		{
			return webEventAppearance.ShouldSerialize();
		}
		/// <summary>
		/// Resets the ClientSideEvents property to its default value.
		/// </summary>
		public void ResetClientSideEvents()
		{
			ClientSideEvents.Reset();
		}

		#endregion //Event Property Serialization

				#endregion

			#endregion //Public

			#region Private

				#region DrawHeatMap3DSpecificToolTips

		/// <summary>
		/// Value must be an object[] with at least four entries, ordered inner right, outer right,
		/// inner left, outer left. A null entry removes its tag from the format string, from
		/// "&lt;DATA_VALUE_INNERRIGHT" through the first following "&gt;". A non-null entry is
		/// published to the environment instead.
		/// </summary>
		private string DrawHeatMap3DSpecificToolTips( string toolTipFormatString,
													  Primitive highlightPrimitive )
		{
			object[] probableDataArray = (object[])highlightPrimitive.Value;
			int location = 0;
			int appendLimit = 0;
			string toBeReplaced = "";

			if ( probableDataArray[ 0 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_INNERRIGHT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					// Replace removes every identical copy of the tag, not just the first one
					// found.
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_INNERRIGHT" ] = probableDataArray[ 0 ];	
			}


			if ( probableDataArray[ 1 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_OUTERRIGHT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_OUTERRIGHT" ] = probableDataArray[ 1 ];	
			}


			if ( probableDataArray[ 2 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_INNERLEFT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_INNERLEFT" ] = probableDataArray[ 2 ];	
			}


			if ( probableDataArray[ 3 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_OUTERLEFT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_OUTERLEFT" ] = probableDataArray[ 3 ];	
			}

			// DATA_VALUE always comes from the inner-left entry, and it is set even when that
			// entry is null.
			chartCore.Environment[ "DATA_VALUE" ] = probableDataArray[ 2 ];	

			return toolTipFormatString;
		}
				#endregion //DrawHeatMap3DSpecificToolTips

				#region DrawScatterSpecificToolTips

		private string DrawScatterSpecificToolTips( string toolTipFormatString,
												  Primitive highlightPrimitive )
		{
			// Value must be an object[] whose first two entries are the X and Y values.
			object[] probableDataArray = (object[])highlightPrimitive.Value;
			chartCore.Environment[ "DATA_VALUE_X" ] = probableDataArray[ 0 ];	
			chartCore.Environment[ "DATA_VALUE_Y" ] = probableDataArray[ 1 ];	
			return toolTipFormatString;
		}

				#endregion //DrawScatterSpecificToolTips

				#region DrawBubbleSpecificToolTips

		private string DrawBubbleSpecificToolTips( string toolTipFormatString,
			Primitive highlightPrimitive )
		{
			// Value must hold X, Y and radius at indexes 0, 1 and 2. The radius doubles as
			// DATA_VALUE.
			object[] probableDataArray = (object[])highlightPrimitive.Value;
			chartCore.Environment[ "DATA_VALUE_X" ] = probableDataArray[ 0 ];	
			chartCore.Environment[ "DATA_VALUE_RADIUS" ] = probableDataArray[ 2 ];	
			chartCore.Environment[ "DATA_VALUE_Y" ] = probableDataArray[ 1 ];	
			chartCore.Environment[ "DATA_VALUE" ] = probableDataArray[ 2 ];	
			return toolTipFormatString;
		}

				#endregion //DrawBubbleSpecificToolTips

				#region DrawGanttSpecificToolTips

		private string DrawGanttSpecificToolTips( string toolTipFormatString,
				Primitive primitiveUnderObservation )
		{
			// Value must be a DateTime[] with start and end at indexes 0 and 1. The range text
			// uses the current culture's short date, for example "start ... end".
			DateTime[] dateTimeSpan  = (DateTime[])primitiveUnderObservation.Value;
			chartCore.Environment[ "DATA_VALUE" ] = dateTimeSpan[0].ToShortDateString() +
				" ... " + dateTimeSpan[1].ToShortDateString();
			chartCore.Environment[ "START_TIME" ] = dateTimeSpan[0];
			chartCore.Environment[ "END_TIME" ] = dateTimeSpan[1];			
			// TIME_ENTRY_INDEX is published only when the primitive carries that tag.
			if ( primitiveUnderObservation.Tags != null && 
				 primitiveUnderObservation.Tags.ContainsKey( "TIME_ENTRY_INDEX" ) )
			{
				chartCore.Environment[ "TIME_ENTRY_INDEX" ] = 
					primitiveUnderObservation.Tags[ "TIME_ENTRY_INDEX" ];	
			}
			return toolTipFormatString;
		}

				#endregion //DrawGanttSpecificToolTips

				#region DrawAreaSpecificToolTips

		private string DrawAreaSpecificToolTips( string toolTipFormatString,
				Primitive highlightPrimitive )
		{
			object[] probableDataArray = (object[])highlightPrimitive.Value;
			// A primitive without data yields an empty tooltip.
			if ( probableDataArray == null )
				return "";
			int location = 0;
			int appendLimit = 0;
			string toBeReplaced = "";

			// Indexes 0 and 2 hold the left and right neighbours, and index 1 is the point's own
			// value.
			if ( probableDataArray[ 0 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_LEFT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_LEFT" ] = probableDataArray[ 0 ];	
			}


			if ( probableDataArray[ 2 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_RIGHT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_RIGHT" ] = probableDataArray[ 2 ];	
			}


			chartCore.Environment[ "DATA_VALUE" ] = probableDataArray[ 1 ];	

			return toolTipFormatString;
		}

				#endregion //DrawAreaSpecificToolTips

				#region DrawArea3DSpecificToolTips

		private string DrawArea3DSpecificToolTips( string toolTipFormatString,
				Primitive highlightPrimitive )
		{
			// Here only indexes 0 and 1 are read. Index 0 serves both as the left value and as
			// DATA_VALUE.
			object[] probableDataArray = (object[])highlightPrimitive.Value;
			int location = 0;
			int appendLimit = 0;
			string toBeReplaced = "";

			if ( probableDataArray[ 0 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_LEFT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_LEFT" ] = probableDataArray[ 0 ];	
			}

			if ( probableDataArray[ 1 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_RIGHT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_RIGHT" ] = probableDataArray[ 1 ];	
			}
			chartCore.Environment[ "DATA_VALUE" ] = probableDataArray[ 0 ];	

			return toolTipFormatString;
		}

				#endregion //DrawArea3DSpecificToolTips

				#region DrawHeatMapSpecificToolTips

		private string DrawHeatMapSpecificToolTips( string toolTipFormatString,
													Primitive highlightPrimitive )
		{
			// The four entries are the corner values in the order top left, top right, bottom
			// left, bottom right. DATA_VALUE takes the top-left corner.
			object[] probableDataArray = (object[])highlightPrimitive.Value;
			int location = 0;
			int appendLimit = 0;
			string toBeReplaced = "";

			if ( probableDataArray[ 0 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_TOPLEFT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_TOPLEFT" ] = probableDataArray[ 0 ];	
			}


			if ( probableDataArray[ 1 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_TOPRIGHT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_TOPRIGHT" ] = probableDataArray[ 1 ];	
			}


			if ( probableDataArray[ 2 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_BOTTOMLEFT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_BOTTOMLEFT" ] = probableDataArray[ 2 ];	
			}


			if ( probableDataArray[ 3 ] == null )
			{
				location = toolTipFormatString.IndexOf("<DATA_VALUE_BOTTOMRIGHT");
				if( location > -1 )
				{
					appendLimit = toolTipFormatString.IndexOf(">", location);
					toBeReplaced = toolTipFormatString.Substring(location, (appendLimit-location)+1 );
					toolTipFormatString = toolTipFormatString.Replace( toBeReplaced, "");
				}
			}
			else
			{
				chartCore.Environment[ "DATA_VALUE_BOTTOMRIGHT" ] = probableDataArray[ 3 ];	
			}

			chartCore.Environment[ "DATA_VALUE" ] = probableDataArray[ 0 ];	

			return toolTipFormatString;
		}

				#endregion //DrawHeatMapSpecificToolTips

			#endregion //Private

		#endregion //Properties

		#region Methods

			#region Private

		#region OnPreRender

		/// <summary>
		/// Overridden. Allows the set up necessary for rendering.
		/// </summary>
		/// <param name="e">Standard arguements.</param>
		protected override void OnPreRender( EventArgs e )
		{
			System.Collections.Hashtable constants = new System.Collections.Hashtable();

			const string SERVER_CONTROL_PATH = "";

			string file = "";
			int last = -1;
			// Keeps only the directory part, including its trailing slash. For example,
			// "/scripts/ig_webchart.js" becomes "/scripts/". A value with no "/" leaves the
			// directory empty.
			if( scriptURLpath != null )
			{
				last = scriptURLpath.LastIndexOf("/");
				if( last > -1 )
				{
					file = scriptURLpath.Substring(0, last+1 );
				}
			}

			// Only this exact directory is redirected to the javaScriptDirectory setting under the
			// "infragistics.web" config section. A missing or empty setting leaves it unchanged.
			if ( file == "/ig_common/20111/scripts/")
			{
				object config = ConfigurationSettings.GetConfig("infragistics.web");
				Hashtable configHash = config as Hashtable;
				if (configHash != null)
				{
					string jsPath = configHash["javaScriptDirectory"] as string;
					if ( jsPath != null && jsPath.Length > 0 )
						// append client side directory to string
						file = (jsPath + "/").Replace("//", "/");
				}
			}
			constants["{$scriptPath}"] = ClientScript.ResolveUrl(file, this);

			// Add the javascript to the page so it's accessible at design-time and runtime.
			if ( this.JavaScriptEnabled && this.Page != null )
			{
				string res = "Infragistics.WebUI.UltraWebChart.js.";
				string fileName = "ig_webchart.js";

				string filePath;

				// When no directory is known, an empty path is passed alongside the embedded
				// resource name. Otherwise the fixed file name is joined to the directory.
				if ( file=="" )
					filePath = "";
				else
					filePath = "ig_webchart.js";

				// Registration happens under the key "IGWBC" for this control type.
				Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude( SERVER_CONTROL_PATH, res + fileName, file + filePath, fileName, this, "IGWBC", typeof(UltraChart) );
			}

			// The base PreRender runs after the script include has been registered.
			base.OnPreRender(e);
		}

		#endregion //OnPreRender

		#region GetScrollBarExpansion
		
		/// <summary>
		/// Returns the pixel height of one "M" in the label font, taking the taller of the two
		/// axes. An axis counts only when both the axis and its labels are visible, and it is 0
		/// when neither is shown. For example, heights of 13.7 and 15.2 truncate to 13 and 15,
		/// giving 15.
		/// </summary>
		private int GetScrollBarExpansion(AxisAppearance axis1, AxisAppearance axis2)
		{
			const string stringLength = "M";
			int yAxis1Height = 0;
			int yAxis2Height = 0;
			
			if (axis1.Visible && axis1.Labels.Visible)
			{
				System.Drawing.SizeF	stringSize = Platform.GetStringSizePixels( stringLength, axis1.Labels.Font);
				yAxis1Height = (int)stringSize.Height;
			}
			
			if (axis2.Visible && axis2.Labels.Visible)
			{
				System.Drawing.SizeF stringSize = Platform.GetStringSizePixels( stringLength, axis2.Labels.Font);
				yAxis2Height = (int)stringSize.Height;
			}
			
			return Math.Max(yAxis1Height, yAxis2Height);
		}
		#endregion //GetScrollBarExpansion
		#region RenderActiveImage
		/// <summary>
		/// Indicates whether to use the active image encoder
		/// </summary>
		private bool RenderActiveImage
		{
			// Returns Section508Compliant only when all three hold: tooltips show on mouse move,
			// br has no subscribers, and no client-side events differ from their defaults. In
			// every other case it returns true.
			get
			{
				if (this.tooltipAppearance.Display == TooltipDisplay.MouseMove)
				{
					if ( this.br == null || this.br.GetInvocationList() == null || this.br.GetInvocationList().Length <= 0 )
					{
						if ( !this.ShouldSerializeClientSideEvents() )
							return this.Section508Compliant;
					}
				}
				
				return true;
			}
		}
		#endregion //RenderActiveImage
		#region RenderCount

		private int RenderCount
		{
			get { return _RenderCount; }
			set { _RenderCount = value; }
		}
		#endregion //RenderCount

		#region KeyIntoSession

		/// <summary>
		/// Records a key under one session slot that grows with each call. The slot holds nothing,
		/// a single string, or a string array. Adding "a", then "b", then "c" gives "a", then
		/// {"a","b"}, then {"a","b","c"}. Duplicates are not filtered out. Without an HTTP context
		/// or a session, nothing is stored.
		/// </summary>
		private void KeyIntoSession(string secuKey, string sessionKey)
		{
			if ( this.Context != null && this.Context.Session != null )
			{
				string currentKey = Context.Session[ sessionKey ] as string;
				
				// A lone string is promoted to a two-element array so that the earlier key is
				// kept.
				if (currentKey != null)
				{
					this.Context.Session[ sessionKey ] = new String[]{ currentKey, secuKey };
				}
				else
				{
					string[] currentKeys = this.Context.Session[ sessionKey ] as string[];
					
					if (currentKeys != null)
					{
						// Arrays are replaced by a copy one element longer rather than resized in
						// place, and the new key always goes last.
						string[] newKeys = new string[currentKeys.Length + 1];
						currentKeys.CopyTo(newKeys, 0);
						newKeys[ newKeys.Length - 1 ] = secuKey;
						this.Context.Session[ sessionKey ] = newKeys;
					}
					else
					{
						Context.Session[ sessionKey ] = secuKey;
					}
				}
			}
		}
		#endregion //KeyIntoSession
			#endregion //Private

		#endregion //Methods
	}
}

namespace Infragistics.WebUI.UltraWebChart
{
	using System;
	using System.Drawing;
	using System.Web.UI;
	using System.Collections;
	using System.Data;
	using System.Web.UI.WebControls;
	using System.ComponentModel.Design;
	using System.Web;
	using Infragistics.UltraChart.Shared;
	using Infragistics.UltraChart.Shared.Styles;
	using Infragistics.UltraChart.Shared.Exceptions;
	using Infragistics.UltraChart.Core.ChartArt;
	using Infragistics.UltraChart.Data;
	using Infragistics.UltraChart.Render;
	using Infragistics.UltraChart.Render.ActiveImage;
	using Infragistics.UltraChart.Resources;
	using Infragistics.WebUI.UltraWebChart;
	using Infragistics.WebUI.Design;
	using Infragistics.WebUI.Shared;
	using Infragistics.WebUI.Shared.Util;
	using Infragistics.WebUI.Util;
	using Infragistics.WebUI.Util.Serialization;
	using SR = Infragistics.UltraChart.Resources.SR;
    #region UltraChart

	/// <summary>
	/// Control represents a ASP.NET server control, that provides multidimensional, dynamic, reactive data plotting in form of an image.
	/// </summary>
	public partial class UltraChart : DataBoundControl, IChartComponent, IPostBackEventHandler, IGetClientSideEvents, IProvideDesignTimeHtml, ISupportPresetSerialization, IUltraLicensedComponent
    {
        #region Event Handling

        #region Render

        /// <summary>
        /// Core rendering method.
        /// </summary>
        /// <param name="output">The output stream used to render the control.</param>
        protected override void Render(HtmlTextWriter output)
        {
			// mark the render count to make sure the Load event is "seeing" the correct values of the properties
			// that are going to be processed in the Render
			++RenderCount;

            // check for the designer support
            if (this.Page != null && this.Page.Site != null && this.Page.Site.DesignMode)
            {				
				output.Write( GetDesignTimeHtml() );

                return;
            }

            // determine the rendering type
            bool bRenderingSVG = ( DeploymentScenario.RenderingType == Infragistics.UltraChart.Shared.Styles.RenderingType.Svg );
            bool bRenderingFlash = ( DeploymentScenario.RenderingType == Infragistics.UltraChart.Shared.Styles.RenderingType.Flash );

			// ensure the core size is updated to the current width and height of the control before the rendering begins from the custom
			// code that might be inserted by the users in the PreRender
			chartCore.SetSize(WidthInPix, HeightInPix);

			// we need to get a per control image postfix so that
			// if 2 charts write to the same output stream, they dont end up evaluating to the same stream

            Hashtable replaceTempleteObjects = new Hashtable();

            // Colons in ClientID are replaced because the id becomes a script identifier and an
            // element id. Every later "{$id}" use depends on this form.
            replaceTempleteObjects["{$id}"] = this.ClientID.Replace(":", "_");

            string id = replaceTempleteObjects["{$id}"] as string;
            if (id == null)
                id = "";

			string renderServerCallback = "0x0";            
            // Every stored image, session key and image URL for this render shares this suffix.
            // The random part (100..9999) keeps two charts, or two renders, from resolving to the
            // same stream.
            string KxRx = renderServerCallback + randomizer.Next(100, 10000).ToString();


			// update javascript substitutions
            if ( this.Section508Compliant )
            {
                replaceTempleteObjects[ "{$AltAttribute}" ] = this.Section508.ChartImage.AltAttribute;
                replaceTempleteObjects[ "{$DescriptionLinkTag}" ] = this.Section508.ChartImage.DescriptionLinkTag;
                replaceTempleteObjects[ "{$LongDescAttribute}" ] = this.Section508.ChartImage.LongDescAttribute;
                replaceTempleteObjects[ "{$TitleAttribute}" ] = this.Section508.ChartImage.TitleAttribute;
                replaceTempleteObjects[ "{$crossAltV}" ] = this.Section508.ChartMisc.CrossHairVerticalAltAttribute;
                replaceTempleteObjects[ "{$crossAltH}" ] = this.Section508.ChartMisc.CrossHairHorizontalAltAttribute;
                replaceTempleteObjects[ "{$scrollImageAlt}" ] = this.Section508.ChartImage.ScrollImageAltAttribute;            
            }
            else
            {
                replaceTempleteObjects[ "{$AltAttribute}" ] = "";
                replaceTempleteObjects[ "{$DescriptionLinkTag}" ] = "";
                replaceTempleteObjects[ "{$LongDescAttribute}" ] = "";
                replaceTempleteObjects[ "{$TitleAttribute}" ] = "";
                replaceTempleteObjects[ "{$crossAltV}" ] = "";
                replaceTempleteObjects[ "{$crossAltH}" ] = "";
                replaceTempleteObjects[ "{$scrollImageAlt}" ] = "";            
            }

			// The Flash and SVG versions are not really dependant on the ChartType because the visual representation can be
			// done by the client javascript.
			// In cases of Gantt chart and non-dependant charts for Flash and SVG, the server does most of the rendering for
			// the key visual aspect and hence there is a complete 2d decoupling required. But for sake of averaging the
			// chart type are again segrregated; however since the native 3d charts need a constructive javascript change
			// in order to cause morphing effect, they are enlisted under the native three dimensional rendering where the
			// server renders a complete image.
			if ( DeploymentScenario.RenderingType == Infragistics.UltraChart.Shared.Styles.RenderingType.Image )
			{
				// Only image rendering picks a scroll direction from the chart type here. SVG and
				// Flash keep whatever ScrollType the core already has. Since they return early, it
				// does not matter.
				switch( ChartType )
				{
					// non 3d charts for ImageRendering have a scroll type
					case ChartType.ColumnChart:
					case ChartType.AreaChart:
					case ChartType.LineChart:
					case ChartType.CandleChart:
					case ChartType.StackColumnChart:
					case ChartType.SplineChart:
					case ChartType.SplineAreaChart:
					case ChartType.ColumnLineChart:
					case ChartType.ScatterLineChart:
					case ChartType.StepLineChart:
					case ChartType.StepAreaChart:
					case ChartType.ParetoChart:
					case ChartType.StackAreaChart:
					case ChartType.StackLineChart:
					case ChartType.StackSplineChart:
					case ChartType.StackSplineAreaChart:
					case ChartType.BoxChart:
						ChartCore.ScrollType = ScrollStyle.Horizontal;
						break;
					case ChartType.BarChart:
					case ChartType.StackBarChart:
					case ChartType.GanttChart:
						ChartCore.ScrollType = ScrollStyle.Vertical;
						break;
					case ChartType.ProbabilityChart:
						ChartCore.ScrollType = ScrollStyle.None;
						break;
					default:
						ChartCore.ScrollType = ScrollStyle.None;
						break;
				}
            }


			bool bScrollBarSupport;
			// This flag only gates the crosshair script value further down. Pie, 3D, radar,
			// funnel, pyramid and tree map charts never get a crosshair, whatever EnableCrossHair
			// says.
			switch( ChartType )
			{
				case Infragistics.UltraChart.Shared.Styles.ChartType.PieChart:
				case Infragistics.UltraChart.Shared.Styles.ChartType.BarChart3D:
				case Infragistics.UltraChart.Shared.Styles.ChartType.ColumnChart3D:
				case Infragistics.UltraChart.Shared.Styles.ChartType.AreaChart3D:
				case Infragistics.UltraChart.Shared.Styles.ChartType.LineChart3D:
				case Infragistics.UltraChart.Shared.Styles.ChartType.HeatMapChart3D:
				case Infragistics.UltraChart.Shared.Styles.ChartType.PieChart3D:
				case Infragistics.UltraChart.Shared.Styles.ChartType.Stack3DColumnChart:
				case Infragistics.UltraChart.Shared.Styles.ChartType.Stack3DBarChart:
				case Infragistics.UltraChart.Shared.Styles.ChartType.RadarChart:
				case ChartType.DoughnutChart:
				case ChartType.DoughnutChart3D:
				case ChartType.CylinderStackColumnChart3D:
				case ChartType.CylinderStackBarChart3D:
                case ChartType.CylinderColumnChart3D:
                case ChartType.CylinderBarChart3D:
                case ChartType.BubbleChart3D:
                case ChartType.FunnelChart:
                case ChartType.FunnelChart3D:
                case ChartType.PyramidChart:
                case ChartType.PyramidChart3D:
                case ChartType.ConeChart3D:
                case ChartType.SplineChart3D:
                case ChartType.SplineAreaChart3D:
                case ChartType.TreeMapChart:
					bScrollBarSupport = false; // we need one that does not require a scrollbar
					break;
				default:
					// charts where scroll bars have actual use and hence only in those cases
					// it proceeds to get rendered for those charts with the scroll bar in concern
					bScrollBarSupport = true;
					break;             
			}


            // control template
            string boundControlTemplate = "<!--  missing control template  -->";

            // What the Chart responds to..
            int nMouseEventMask = 0;
            int nServerEventMask = 0;

			// The map and its listeners are cleared on every render, so areas and listeners from a
			// previous render never carry over.
			map.Clear();
			map.Listener.Clear();

			// internal reactions
            if (TooltipAppearance.Format != TooltipFormat.NoTooltip)
            {
                // Tooltip display decides which mouse events the client engine must watch.
                // MOUSE_OUT is always added so the tooltip can be hidden again.
                if (TooltipAppearance.Display == TooltipDisplay.MouseClick)
                {
                    nMouseEventMask |= CIMEventDelegate.MOUSE_CLICKED;
                    nMouseEventMask |= CIMEventDelegate.MOUSE_OUT;
                }
                else if (TooltipAppearance.Display == TooltipDisplay.MouseMove)
                {
                    nMouseEventMask |= CIMEventDelegate.MOUSE_OVER;
                    nMouseEventMask |= CIMEventDelegate.MOUSE_OUT;
                }

            }


			string actualMouseClickReaction = "";
            // Each user-supplied client handler is pasted verbatim as script into a listener call.
            // The handler text must be a valid script expression, such as a function name.
            if (WebEventAppearance.ClientOnMouseClick.Length > 0)
            {
                nMouseEventMask |= CIMEventDelegate.MOUSE_CLICKED;
				actualMouseClickReaction = actualMouseClickReaction + id
                    + ".AddListener(\"click\", "
                    + WebEventAppearance.ClientOnMouseClick
                    + ");\n";
            }

            if (WebEventAppearance.ClientOnMouseOver.Length > 0)
            {
                nMouseEventMask |= CIMEventDelegate.MOUSE_OVER;
                actualMouseClickReaction = actualMouseClickReaction + id
                    + ".AddListener(\"mouseover\", "
                    + WebEventAppearance.ClientOnMouseOver
                    + ");\n";
            }

            if (WebEventAppearance.ClientOnMouseOut.Length > 0)
            {
                nMouseEventMask |= CIMEventDelegate.MOUSE_OUT;
                actualMouseClickReaction = actualMouseClickReaction + id
                    + ".AddListener(\"mouseout\", "
                    + WebEventAppearance.ClientOnMouseOut
                    + ");\n";
            }



            if (WebEventAppearance.ClientOnDrilledDown.Length > 0)
            {
                nMouseEventMask |= CIMEventDelegate.DRILLED_DOWN;
                actualMouseClickReaction = actualMouseClickReaction + id
                    + ".AddListener(\"drilldown\", " 
                    + WebEventAppearance.ClientOnDrilledDown
                    + ");\n";
            }

			
			// Scroll and crosshair/tooltip show and hide listeners add no mouse mask bit; only the
			// listener line is emitted.
			if ( WebEventAppearance.ClientOnChartScroll.Length > 0 )
			{
				actualMouseClickReaction = actualMouseClickReaction + id
					+ ".AddListener(\"scroll\", "
					+ WebEventAppearance.ClientOnChartScroll
					+ ");\n";
            }

			if ( WebEventAppearance.ClientOnCrosshairMove.Length > 0 )
			{
				actualMouseClickReaction = actualMouseClickReaction + id
					+ ".AddListener(\"crosshairmove\", "
					+ WebEventAppearance.ClientOnCrosshairMove
					+ ");\n";
			}
			
			if ( WebEventAppearance.ClientOnHideCrosshair.Length > 0 )
			{
				actualMouseClickReaction = actualMouseClickReaction + id
					+ ".AddListener(\"hidecrosshair\", "
					+ WebEventAppearance.ClientOnHideCrosshair
					+ ");\n";
			}

			if ( WebEventAppearance.ClientOnHideTooltip.Length > 0 )
			{
				actualMouseClickReaction = actualMouseClickReaction + id
					+ ".AddListener(\"hidetooltip\", "
					+ WebEventAppearance.ClientOnHideTooltip
					+ ");\n";
			}

			if ( WebEventAppearance.ClientOnShowCrosshair.Length > 0 )
			{
				actualMouseClickReaction = actualMouseClickReaction + id
					+ ".AddListener(\"showcrosshair\", "
					+ WebEventAppearance.ClientOnShowCrosshair
					+ ");\n";
			}

			if ( WebEventAppearance.ClientOnShowTooltip.Length > 0 )
			{
				actualMouseClickReaction = actualMouseClickReaction + id
					+ ".AddListener(\"showtooltip\", "
					+ WebEventAppearance.ClientOnShowTooltip
					+ ");\n";
			}
				
			
			
			// Registering for raise-event and requesting a postback reference lets server-side
			// data click events reach RaisePostBackEvent.
			if(this.Page !=null)
            {
                this.Page.RegisterRequiresRaiseEvent(this);
                this.Page.GetPostBackEventReference(this);
            }

            // Server event bits are set only when a handler is attached, so charts without server
            // handlers never post back on click.
            if ((OnDataClicked != null) && ( OnDataClicked.GetInvocationList().Length > 0))
            {
                nServerEventMask |= CIMEventDelegate.MOUSE_CLICKED;
            }

            if ((OnDataDoubleClicked != null) && ( OnDataDoubleClicked.GetInvocationList().Length > 0))
            {
                nServerEventMask |= CIMEventDelegate.MOUSE_DOUBLECLICKED;
            }

            // inject event handlers corresponds to those user defined eventhandler in aspx
            map.setEnginePrefix(id);
            map.setPVCEventMask(nMouseEventMask | nServerEventMask );
            map.ClientSide = true;
            map.ServerSide = false;

            
			// in case of image file system, the circular file names are resolved against the physical path
			string deploymentFilePath = DeploymentScenario.FilePath;
			if ( DeploymentScenario.Scenario == Infragistics.UltraChart.Shared.Styles.ImageDeploymentScenario.FileSystem )
			{
				if ( Page != null )
				{
					// The circular file names live in shared static state. The lock keeps
					// concurrent requests from updating them at the same time.
					lock ( _LockableStaticObject )
					{
						deploymentScenario.UpdateCircularFilenames( Page.MapPath( deploymentFilePath ) );
					}
				}
				else if ( Context != null && Context.Server != null )
				{
					lock ( _LockableStaticObject )
					{
						deploymentScenario.UpdateCircularFilenames( Context.Server.MapPath( deploymentFilePath ) );
					}
				}
			}

			// As long as ChartCore engine transcribes the same ChartDataModel into actual ChartData
			// only the first time, this wont be an issue, but when ChartDataModel have changed between
			// the Page load and rendering steps, it is imperative that such changes are transcribed.
			// Thus we mark the ChartDataModel Dirty as well.
            bool scrollBarsRendered = false;
			// The scroll-bar path runs only for image output with a scroll type, the scroll bar
			// enabled and script on. Marking the core Dirty forces a data model changed since Load
			// to be transcribed again before DrawChartWeb.
			bool bScrollBarSupportedChart = ( !bRenderingSVG && !bRenderingFlash && ChartCore.ScrollType != ScrollStyle.None && EnableScrollBar != false && JavaScriptEnabled == true );
            if (bScrollBarSupportedChart)
            {
				ChartCore.Dirty = true;
				scrollBarsRendered = ChartCore.DrawChartWeb();
            }

			if ( bRenderingSVG )
			{
				// The SVG is first written into memory. It is then either inlined below or kept in
				// session to be served later.
				System.IO.MemoryStream virtualOutput = new System.IO.MemoryStream();
				// create or initialize the svg container,
				svgContainer.CreateFile( virtualOutput, KxRx, this, output, this.WidthInPix, this.HeightInPix, this.ClientSideEvents, this.Page );

				// ensure that the scene graph is drawn
				chartCore.DrawChart();

				renderCS.BackColor = Color.White;
				renderCS.SvgContainer = svgContainer;
				renderCS.RenderChart( chartCore.SceneGraph, WidthInPix, HeightInPix );

				svgContainer.CloseFile();

				// With inline SVG, the markup is written into a div. Its bytes are decoded with
				// the writer's own encoding.
				if ( svgContainer.ForceInlineSvg )
				{
					Infragistics.UltraChart.Render.SvgContainer.HtmlTagAttributeValues attribs = svgContainer.GetAttributeValues( this, WidthInPix, HeightInPix );
					output.Write( "<div height=\"" + attribs.HeightString + "\" width=\"" + attribs.WidthString + "\" style=\"" + attribs.StyleString + "\" id=\"" + this.UniqueID.Replace( ":", "_" ) + "\">" );

					byte[] buffer = virtualOutput.ToArray();
					output.Write( output.Encoding.GetString( buffer ) );

					output.Write( "</div>" );
				}

				// store the bitmap on the session specified by the deployment circular filename
				if ( deploymentScenario.Scenario == Infragistics.UltraChart.Shared.Styles.ImageDeploymentScenario.Session )
				{
					// The session holds the stream under the UniqueID key, and KeyIntoSession ties
					// the KxRx value to it, so each request must carry this render's KxRx.
					Context.Session[ this.UniqueID + "_BaseMS" ] = virtualOutput;
					KeyIntoSession( KxRx, this.UniqueID + "_BaseMS_SECU_KEY" );
				}


				// SVG and Flash output is complete at this point. None of the image template or
				// script below is emitted for them.
				return;
			}
			else if ( bRenderingFlash )
			{
				System.IO.MemoryStream flashMS = new System.IO.MemoryStream();
				flashContainer.CreateFile( KxRx, this, output, WidthInPix, HeightInPix, webEventAppearance.ClientOnMouseClick );

				// ensure that the scene graph is drawn
				chartCore.DrawChart();

				renderCS.BackColor = Color.White;
				renderCS.FlashContainer = flashContainer;
				renderCS.RenderChart( chartCore.SceneGraph, WidthInPix, HeightInPix );
				flashContainer.CloseFile( flashMS, this );


				// goes in for session
				if ( deploymentScenario.Scenario == Infragistics.UltraChart.Shared.Styles.ImageDeploymentScenario.Session )
				{
					Context.Session[ this.UniqueID + "_F_BaseMS" ] = flashMS;
					KeyIntoSession( KxRx, this.UniqueID + "_F_BaseMS_SECU_KEY" );
				}


				return;
			}


            // Only do the scroll bar-hookup if the customer has specified a scroll bar type and they are JavaScript-enabled 
            bool bScrollBarsAllowed = ChartCore.ScrollType != ScrollStyle.None && mEnableScrollBar == true 
                            && JavaScriptEnabled == true && scrollBarsRendered;

			
			////////////////////////////////////////////////////////////////////////////////////
			// Proceed with image generation and Javascript engine execution using Chart Engine
			////////////////////////////////////////////////////////////////////////////////////

			
			if ( bScrollBarsAllowed )
			{
				boundControlTemplate = SR.GetString("SR_CONTROL_WITH_SCROLL_V20062");

				// Lookup the parent container's back color if the customer did not
				// explicitly set the control's back color
				Color backColor = GetParentBackColor();

				// While rendering, the CS engine expects the background color
				// not to contain the transparent bit.
				if ( backColor == Color.Empty || backColor == Color.Transparent )
					backColor = Color.White;

				renderCS.BackColor = backColor;
				renderCS.RenderChart( chartCore.BaseScene, WidthInPix, HeightInPix );
				Bitmap bmpBase = renderCS.GetImage();

				// The scroll image uses the control's own BackColor, unlike the base image above.
				renderCS.BackColor = this.BackColor;
				// The scroll scene is rendered at the expanded size the core computed, not at the
				// control size, because it holds the full scrollable area.
				renderCS.RenderChart( chartCore.ScrollScene, chartCore.newWidth, chartCore.newHeight );
				Bitmap bmpScroll = renderCS.GetImage();

				
				if ( RenderActiveImage )
 					renderAI.RenderChart( chartCore.ScrollScene, map, chartCore.Is3D, Section508Compliant );
					

                // COmpute elements that actually consitutes a ScrollBar rendering 
                // both inlcuding actions as well as other properties

				// grid bounds of the current visible gridlayer, record it
				Rectangle visibleGridLayerBounds = chartCore.GridLayerBounds;

				// we can safely compute the distance between current viewport and current ioutput stream viewport by
				// calculating the expansion of the two different axes in two orthogonol directions
				int xExpansion = GetScrollBarExpansion( Axis.X, Axis.X2 );
				int yExpansion = GetScrollBarExpansion( Axis.Y, Axis.Y2 );

				// now record the actual grid layers gridlayer bounds
				Rectangle gridlayerBounds = chartCore.ScrollGridLayerBounds;
                gridlayerBounds = InflateScrollGridLayerWithGridLabelsPositions(gridlayerBounds);


                // for horizontal scrollbars, the entire labels and entire axis label is translated one labeldept
				// perfectly align the grids that are computed for the max contribution when "randering" and works out to be > 0
				// the actual grid extends outside the gridlayer for sure, considering where gridlines are actually draw
				// but for event referencing purcposes it has to be this way and hence the inflation.
				if (this.ChartCore.ScrollType == ScrollStyle.Horizontal && Axis.Y.Visible)
				{                       
					// For horizontal scrolling with a visible Y axis, the visible area starts
					// after the axis line. This keeps the line from scrolling with the content. A
					// 2px line shifts X by 2 and narrows Width by 2.
					visibleGridLayerBounds.X = visibleGridLayerBounds.X + Axis.Y.LineThickness;
					visibleGridLayerBounds.Width = visibleGridLayerBounds.Width - Axis.Y.LineThickness;
				}

				// now record the titlelayer bounds, its the only one required to fill the gaps in the unity address space 
				Rectangle titleLayerBounds = chartCore.TitleLayerBounds;
                
				// construct the initial values to be used by the scroller engine
				// for rectangular values used by the scroller engine
				string visibleGridLayerBoundsIGRectDeclaration ="new IGRectangle(" 
					 + visibleGridLayerBounds.X + ", " +  visibleGridLayerBounds.Y + ", "
					 + visibleGridLayerBounds.Width + ", " + visibleGridLayerBounds.Height + " )";

				string titleLayerBoundsIGRectDeclaration ="new IGRectangle(" 
					+ titleLayerBounds.X + ", " + titleLayerBounds.Y + ", "
					+ titleLayerBounds.Width + ", " + titleLayerBounds.Height + " )";


                // Two possible corner perspectives and 
				// two rendering reconstitutions of Gridlayer and TitleLayer are computed in two ordered pairs,
				string gridLayerAEPerspectiveReconstitution = "";
				string gridLayerWDPerspectiveReconstitution = "";

                // switch scroll mode and get the content rendering flags setup
                switch ( ChartCore.ScrollType )
                {
                    case ScrollStyle.Horizontal:
						gridLayerAEPerspectiveReconstitution = "new IGRectangle(" 
							+ gridlayerBounds.X + ", " +  titleLayerBounds.Y + ", "
							+ visibleGridLayerBounds.Width + ", " + titleLayerBounds.Height + " )";

						gridLayerWDPerspectiveReconstitution = "new IGRectangle(" 
							+ visibleGridLayerBounds.X + ", " +  titleLayerBounds.Y + ", "
							+ visibleGridLayerBounds.Width + ", " + titleLayerBounds.Height + " )";

						break;
                    case ScrollStyle.Vertical:
                         gridLayerAEPerspectiveReconstitution = "new IGRectangle("
                             + titleLayerBounds.X + "," +  gridlayerBounds.Y + ","
                             + titleLayerBounds.Width + ", " + visibleGridLayerBounds.Height + ")";

						gridLayerWDPerspectiveReconstitution = "new IGRectangle("
							+ titleLayerBounds.X + "," +  visibleGridLayerBounds.Y + ","
							+ titleLayerBounds.Width + ", " + visibleGridLayerBounds.Height + ")";
                        break;
                }



				// compute the corners
				Rectangle uiBounds = visibleGridLayerBounds;
				// Inflate grows each side by half the expansion. The width is then reduced by half
				// again, so the net width grows by xExpansion/2, not xExpansion.
				uiBounds.Inflate( xExpansion/2, yExpansion/2 );
				uiBounds.Width = uiBounds.Width - xExpansion/2;

				// find out the upper left corner, from within the smaller content
				// and the upper left corner with respect to the original master content grid position
				string ulcConceptual = "new IGPoint(" 
					+ visibleGridLayerBounds.X + "," +  ( visibleGridLayerBounds.Y + visibleGridLayerBounds.Height ) + ")";

				string ulcActual = gridlayerBounds.X.ToString();
				// This is the last X offset the scroll can reach: the full grid's right edge minus
				// the visible width. For example, a grid at X 50 and 1000 wide, with 400 visible,
				// gives 650.
				string ulcActualEnd = ( gridlayerBounds.X + gridlayerBounds.Width - visibleGridLayerBounds.Width ).ToString();

				// haulage params
                int hLength = Axis.X.ScrollScale.Width;
                string sideMovementAcross = hLength.ToString();
				string uiWidth = uiBounds.Width.ToString();

				string ulcConceptual2 = "new IGPoint(" 
					+ ( visibleGridLayerBounds.X - Axis.Y.ScrollScale.Width )
                    + "," + visibleGridLayerBounds.Y + ")";

				int vLength = uiBounds.Height;
				string sideMovementDown = ( vLength ).ToString();
				string vScrollWidth = Axis.Y.ScrollScale.Width.ToString();
				string ulcActual2 = gridlayerBounds.Y.ToString();
				// The same limit applies vertically: the full grid's bottom minus the visible
				// height.
				string ulcActual2End = ( gridlayerBounds.Y + gridlayerBounds.Height - visibleGridLayerBounds.Height ).ToString();


				// The client scroller reads this array by position. The order and count of its
				// entries must match the script template.
				replaceTempleteObjects["{$initValuesJSArray}"] 
                    = "[" + visibleGridLayerBoundsIGRectDeclaration
                    + ", "  + ulcConceptual 
                    + ", " + uiWidth + ", " + sideMovementAcross + ", " + gridLayerAEPerspectiveReconstitution + ", " + gridLayerWDPerspectiveReconstitution
                    + "," + ulcActual + "," + ulcActualEnd
                    + "," + ulcConceptual2 + ", " + vScrollWidth + ", " + sideMovementDown + ", "
                    + ulcActual2 + ","
                    + ulcActual2End
                    + "]";

                string givenPerspective = "[";

                // These are the first five render flags for the client engine. Horizontal
                // scrolling clears the second, vertical clears the first, and anything else keeps
                // all five true.
                switch ( ChartCore.ScrollType )
                {
                    case ScrollStyle.Horizontal:
                        givenPerspective = givenPerspective + "true, false, true, true, true";
                        break;
                    case ScrollStyle.Vertical:
                        givenPerspective = givenPerspective + "false, true, true, true, true";
                        break;
                    default:
                        givenPerspective = givenPerspective + "true, true, true, true, true";
                        break;

                }

				replaceTempleteObjects[ "{$renderFlagJSArray}" ] 
                    = givenPerspective + "," + titleLayerBoundsIGRectDeclaration + "]";


                switch ( DeploymentScenario.Scenario )
                {
                    case ImageDeploymentScenario.FileSystem:
                        if (this.Page != null || (this.Context != null && this.Context.Server != null ))
                        {
                            ImageUrl = DeploymentScenario.ImageURLResolved1;

                            // save base and scroll bitmaps only when page was found!
                            try
                            {
                                // Saving to the shared circular file names is done under the
                                // static lock so two requests never write the same file at once.
                                // Each bitmap is disposed once it is saved.
                                lock (_LockableStaticObject)
                                {
                                    // save Images
                                    if (bmpBase != null)
                                    {
                                        bmpBase.Save(DeploymentScenario.FilePathResolved1,  DeploymentScenario.ImageType);
                                        bmpBase.Dispose();
                                    }
                                    if (bmpScroll != null)
                                    {
                                        bmpScroll.Save(DeploymentScenario.FilePathResolved2, DeploymentScenario.ImageType);
                                        bmpScroll.Dispose();
                                    }
                                }
                            }
                            catch ( Exception ex )
                            {
                                // Any save failure, such as a missing folder or no write
                                // permission, surfaces as ImageStoreException with the inner cause
                                // kept.
                                throw new ImageStoreException(SR.GetString("SR_ImageStore"), ex);
                            }
                        }
                        break;

                    case ImageDeploymentScenario.Session:
						// store the bitmap on the session specified by the deployment circular filename
                        if (this.Context != null)
                        {
                            if ( bmpBase != null )
                            {
                                // In session mode the bitmaps stay undisposed in the session, and
                                // the image pipe page serves them by ChartID and KxRx.
                                Context.Session[ this.UniqueID + "_Base" ] = bmpBase;
                                KeyIntoSession( KxRx, this.UniqueID + "_Base_SECU_KEY" );
                            }

                            if ( bmpScroll != null )
                            {
                                Context.Session[ this.UniqueID + "_Scrl" ] = bmpScroll;
                                KeyIntoSession( KxRx, this.UniqueID + "_Scrl_SECU_KEY" );
                            }
                        }

                        ImageUrl = ClientScript.ResolveUrl(ImagePipePageName, null)
															+ "?ChartID=" + this.UniqueID + "&KxRx=" + KxRx;


                        break;
                }

            }
            else   // no scroll bar-hookup
            {
				boundControlTemplate = SR.GetString("SR_CONTROL_WITHOUT_SCROLL_V20062");

				// ensure that the scene graph is drawn
				chartCore.DrawChart();

				// Propagate UltraChart BackColor unless the chart is using rounded corners.
				Color backColor = this.BackColor;

				// Rounded corners keep the renderer's default background, so the corners outside
				// the radius are not painted with BackColor.
				if ( this.Border.CornerRadius == 0 )
                    renderCS.BackColor = backColor;

				renderCS.RenderChart( chartCore.SceneGraph, WidthInPix, HeightInPix );
				
				if ( RenderActiveImage )
				{
					renderAI.RenderChart( chartCore.SceneGraph, map, chartCore.Is3D, Section508Compliant );
				}

				Bitmap bmpBase = renderCS.GetImage();

				switch ( DeploymentScenario.Scenario )
				{
					case ImageDeploymentScenario.FileSystem:
                        if (this.Page != null || (this.Context != null && this.Context.Server != null ))
						{
							ImageUrl = DeploymentScenario.ImageURLResolved1;

							// save base bitmap only when page was found!
							if( bmpBase != null )
							{
								try
								{
                                    lock ( _LockableStaticObject )
										{
										// save Images
										bmpBase.Save( DeploymentScenario.FilePathResolved1, DeploymentScenario.ImageType );

										bmpBase.Dispose();
									}
								}
								catch ( Exception lockEx )
								{
									throw new ImageStoreException(SR.GetString("SR_ImageStore"), lockEx);
								}
							}
						}
						break;

					case ImageDeploymentScenario.Session:
						// store the bitmap on the session specified by the deployment circular filename

                        if (this.Context != null)
                        {
                            if ( bmpBase != null )
                            {
                                Context.Session[ this.UniqueID + "_Base" ] = bmpBase;
                                KeyIntoSession( KxRx, this.UniqueID + "_Base_SECU_KEY" );
                            }
                        }


						break;

				}   // ending switch-block

				if ( JavaScriptEnabled )
				{
                    Rectangle contentBounds;
                    Rectangle titleBounds;
                    // A composite chart has no single grid layer, so the whole control area is
                    // used for both content and title bounds.
                    if (this.ChartType == Infragistics.UltraChart.Shared.Styles.ChartType.Composite)
                    {
                        titleBounds = new Rectangle(0, 0, this.WidthInPix, this.HeightInPix);
                        contentBounds = titleBounds;
                    }
                    else
                    {
                        contentBounds = chartCore.GridLayerBounds;
                        titleBounds = chartCore.TitleLayerBounds;
                    }

                    string contentBoundsIGRectDeclaration = "new IGRectangle(" + contentBounds.X + ", " + contentBounds.Y + ", " + contentBounds.Width + ", " + contentBounds.Height + " )";
					string titleBoundsIGRectDeclaration = "new IGRectangle(" + titleBounds.X + ", " + titleBounds.Y + ", " + titleBounds.Width + ", " + titleBounds.Height + " )";


					replaceTempleteObjects[ "{$initValuesJSArray}" ] = "[" + contentBoundsIGRectDeclaration + "]";
                    // The non-scroll client engine gets just the content rectangle. Only the
                    // fourth render flag is set.
                    replaceTempleteObjects[ "{$renderFlagJSArray}" ] = "[false, false, false, true, false, " + titleBoundsIGRectDeclaration + "]";
				}

            }   // ending else block  [ scroll bar-hookup ]

            
			// the javascript responsible for tooltips, etc.
			if ( JavaScriptEnabled )
			{
				CIMTooltip tooltip = new CIMTooltip();
			}


			// style collection
			string sCollectionStyleList = "";
			foreach ( string element in Style.Keys )
			{
				sCollectionStyleList = sCollectionStyleList + element + ":" + Style[element] + "; ";
			}

			if ( JavaScriptEnabled )
			{
				// apply inline CSS styling directly on the output stream
				switch( DeploymentScenario.RenderingType )
				{
					// Lock where the inline styles
					case RenderingType.Image: 
						// Image output fixes width and height in pixels and writes them back into
						// the control's Style. The style list built above does not include them.
						replaceTempleteObjects[ "{$width}" ] = this.Style[ "width" ] = this.WidthInPix + "px";
						replaceTempleteObjects[ "{$height}" ] = this.Style[ "height" ] = this.HeightInPix + "px";
						break;
					
						// Pop-up bindings for the non Image Rendering
					default:
						replaceTempleteObjects[ "{$width}" ] = this.Style[ "width" ] = this.Width.ToString();
						replaceTempleteObjects[ "{$height}" ] = this.Style[ "height" ] = this.Height.ToString();
						break;
				}
				
			
				replaceTempleteObjects["{$style}"] = sCollectionStyleList;


				// optional for client-side listeners
				if ( RenderActiveImage )
				{
					map.setAttribute( "id", "RxActImg_" + replaceTempleteObjects[ "{$id}" ] );
					map.setAttribute( "name",  "RxActImg_"  + replaceTempleteObjects[ "{$id}" ] );
					replaceTempleteObjects[ "{$map}" ] = map.ToString();
				}
				else
				{
					replaceTempleteObjects[ "{$map}" ] = "";
				}


                replaceTempleteObjects[ "{$crossUrl}" ] = mChartImagesPath + "/1x1.GIF";
                // Unnamed colors use their ARGB hex name with the first two characters (alpha)
                // removed, so ff336699 becomes #336699.
                if ( this.CrossHairColor.IsNamedColor )
                    replaceTempleteObjects[ "{$crossBgColor}" ] = this.CrossHairColor.Name;
                else
                    replaceTempleteObjects[ "{$crossBgColor}" ] = "#" + this.CrossHairColor.Name.Remove(0, 2);
			}
			
            {   // opens block "pertaining to client-side only script generation logic"
			
				// Both URLs carry KxRx, so every render gives a new URL and the browser does not
				// reuse an older image. In session mode, ChartID also names which stored bitmap to
				// serve.
				switch ( DeploymentScenario.Scenario )
				{
					case ImageDeploymentScenario.FileSystem:
						replaceTempleteObjects[ "{$baseUrl}" ] = DeploymentScenario.ImageURLResolved1 + "?KxRx=" + KxRx;
						replaceTempleteObjects[ "{$scrollUrl}" ] = DeploymentScenario.ImageURLResolved2 + "?KxRx=" + KxRx;
						break;
					case ImageDeploymentScenario.Session:
						string scriptFilePath = ClientScript.ResolveUrl(ImagePipePageName, null);
						replaceTempleteObjects[ "{$baseUrl}" ] = scriptFilePath + "?ChartID=" + this.UniqueID + "_Base&KxRx=" + KxRx;
						replaceTempleteObjects[ "{$scrollUrl}" ] = scriptFilePath + "?ChartID=" + this.UniqueID + "_Scrl&KxRx=" + KxRx;
						break;
				}

				if ( JavaScriptEnabled )
				{
					// update javascript replacables
					replaceTempleteObjects[ "{$imageUrl}" ] = ChartImagesPath;

					// internal, on client design impelemnetation of the mouse
					replaceTempleteObjects["{$tooltipData}"] = GetLayerTooltipData();
					replaceTempleteObjects["{$eventData}"] = GetLayerEventData();

					// fetch data row and column count here from the interal data
					IChartData data = chartCore.GetCurrentDataRef();

					// Row and column counts come from the core's current data. The data reference
					// is assumed to be non-null at this point.
					replaceTempleteObjects["{$rowCount}"] = data.GetRowCount();
					replaceTempleteObjects["{$colCount}"] = data.GetColumnCount();


					// get the refernece styles
					CIMTooltip tooltip = new CIMTooltip( TooltipAppearance );
					replaceTempleteObjects[ "{$tooltipStyle}" ] = tooltip.getStyle();

					replaceTempleteObjects[ "{$enableFadeJSbool}" ] = TooltipAppearance.EnableFadingEffect.ToString().ToLower();
                    replaceTempleteObjects["{$tooltipDisplay}"] = ((int)TooltipAppearance.Display).ToString();
					replaceTempleteObjects[ "{$enableServerEventJSbool}" ] = (( OnDataClicked != null && OnDataClicked.GetInvocationList().Length > 0 )
                        || ( OnDataDoubleClicked != null && OnDataDoubleClicked.GetInvocationList().Length > 0 )).ToString().ToLower();
                    replaceTempleteObjects["{$enableCrossHairJSbool}"] = (bScrollBarSupport && EnableCrossHair).ToString().ToLower();
					replaceTempleteObjects["{$chartListenerJSCode}"] = actualMouseClickReaction;


					replaceTempleteObjects["{$UniqueID}"] = this.UniqueID;

                    replaceTempleteObjects["{$Section508Compliant}"]
                        = replaceTempleteObjects["{$id}"] + ".Section508Compliant = " + _Section508Compliant.ToString().ToLower() + ";" ;
                    replaceTempleteObjects["{$DEBUG}"]
                        = replaceTempleteObjects["{$id}"] + ".DEBUG = false;";
                    
                    if ( _ScrollBarImagesPrefix != null && _ScrollBarImagesPrefix.Length > 0 )
                    {
                        replaceTempleteObjects["{$ScrollBarImagesPrefix}"]
                            = replaceTempleteObjects["{$id}"]
                                +".SB1.UseImageFromId = \"" + _ScrollBarImagesPrefix + "\"; "
                                + replaceTempleteObjects["{$id}"]
                                + ".SB2.UseImageFromId = \"" + _ScrollBarImagesPrefix + "\"; " ;
                    }
                    else
                        replaceTempleteObjects["{$ScrollBarImagesPrefix}"] = "";
                    

                    replaceTempleteObjects["{$tooltipOverflow}"] = TooltipAppearance.Overflow.ToString();

                    // just dump the code
                    string initCode = "";
                    string openingScript;
                    if (bScrollBarSupportedChart)
					{
			            // The scroll opening script is used only when the scroll path actually
			            // rendered. Otherwise the plain opening script is used, even for charts
			            // that support scrolling.
			            if ( bScrollBarsAllowed )
                            openingScript = SR.GetString("SR_OPENING_SCRIPT_WITHSCROLL");
                        else
                            openingScript = SR.GetString("SR_OPENING_SCRIPT");
					}
                    else
                    {
                        openingScript = SR.GetString("SR_OPENING_SCRIPT");
                    }
	
					// Each template placeholder is swapped for its value by a plain string
					// replace. Every key the template uses must be in the table before this loop
					// runs, or the literal "{$...}" text reaches the page.
					foreach (DictionaryEntry sub in replaceTempleteObjects)
					{
						openingScript = openingScript.Replace(sub.Key.ToString(), sub.Value.ToString());
					}
					initCode += openingScript;


					string templateOnLoadFunction = SR.GetString("SR_INITCODE_V20062");
					// The same substitution is applied to the onload template. Keys added after
					// this point, such as {$Z0}..{$Z4}, are only seen by the control template
					// below.
					foreach (DictionaryEntry sub in replaceTempleteObjects)
					{
						templateOnLoadFunction = templateOnLoadFunction.Replace(sub.Key.ToString(), sub.Value.ToString());
					}
					initCode += templateOnLoadFunction;


                    // A missing, empty or non-numeric Z-INDEX style (such as "auto") counts as 0.
                    // The five layers then take consecutive indexes, so a Z-INDEX of 10 yields
                    // {$Z0}..{$Z4} = 10..14.
                    int zOrder;
                    int.TryParse( this.Style[ "Z-INDEX" ], out zOrder );
                    for ( int i = 0; i < 5; i++ )
                        replaceTempleteObjects[ "{$Z"+i+"}" ] = (zOrder + i).ToString();


					// Preprocess template with data
					foreach ( DictionaryEntry sub in replaceTempleteObjects )
					{
						// The control template is filled last, so it also receives the z-order
						// keys that the script templates never see.
						boundControlTemplate = boundControlTemplate.Replace( sub.Key.ToString(), sub.Value.ToString() );
					}

					bool bCheckSessionTillImageRendered = false;


					// Write out the control's content
					output.WriteLine( boundControlTemplate );


					// include the initcode in the Load handler for immediate loading
					string initalizerName = id + "_INIT";
					// The init script ends by calling the generated Initialize function for this
					// id, wrapped in CDATA so it stays valid in XHTML.
					initCode = initCode + "Initialize" + id + "();";
					initCode = "<script type=\"text/javascript\">\r\n//<![CDATA[\r\n" + initCode + "\r\n//]]>\r\n</script>\r\n";
                    
					// During a client callback the script can't be registered with the page, so it
					// is written inline into the callback output.
					bCheckSessionTillImageRendered = ClientScript.IsInsideOfCallBack(this);

					if ( this.Page != null && bCheckSessionTillImageRendered == false )
					{
						ClientScript.RegisterScriptBlock(this, typeof(Infragistics.WebUI.UltraWebChart.UltraChart), initalizerName, new System.Text.StringBuilder(initCode), false, 0);
					}
					else
					{
						output.Write( initCode );
					}
				}
				else // image tag 
				{
                    // Without script, a single img tag points at the base image URL. The alt text
                    // is added only for Section 508 output.
                    string outImg = "<img style=\"" + sCollectionStyleList + "\" src=\""
						+ replaceTempleteObjects[ "{$baseUrl}" ] + "\"";

                    if (this.Section508Compliant == true)
                        outImg += " " + this.Section508.ChartImage.AltAttribute;

                    outImg += " />";

                    output.WriteLine( outImg );
				}
			}   // close block "pertaining to client-side only script generation logic"
        }
        #endregion Render
        #endregion Event Handling
    }
    #endregion UltraChart
}

namespace Infragistics.WebUI.UltraWebChart
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.Drawing.Text;
	using System.IO;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Xml.Serialization;
	using Infragistics.Shared;
	using Infragistics.UltraChart.Core.Primitives;
	using Infragistics.UltraChart.Data;
	using Infragistics.UltraChart.Data.Series;
	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Shared.Events;
	using Infragistics.UltraChart.Shared.Styles;
	using Infragistics.WebUI.Design;
	using Infragistics.WebUI.Shared;
	using Infragistics.WebUI.Util.Serialization;
	using Infragistics.WebUI.UltraWebChart;
	using Infragistics.WebUI.UltraWebChart.Resources;
	using Infragistics.UltraChart.Render;
	using LocalizedDescription = Infragistics.UltraChart.Resources.LocalizedDescriptionAttribute;

	/// <summary>
	/// Represents the ASP.NET (Web Forms) UltraWebChart control.
	/// </summary>
	public partial class UltraChart : DataBoundControl, IChartComponent, 
	IPostBackEventHandler, 
	IGetClientSideEvents, 
	IProvideDesignTimeHtml, 
	ISupportPresetSerialization,
	IUltraLicensedComponent
	{

		#region Randomizer Private Static Fields

			/// <summary>
			/// Shared by every instance of the control; Random is not thread-safe, so callers that
			/// draw from it across requests need to hold the lock object below.
			/// </summary>
			private static readonly Random randomizer = new Random();
			/// <summary>
			/// Static lock object for work that must be serialized across all chart instances in
			/// the application domain.
			/// </summary>
			private static object	_LockableStaticObject = new Object();
		#endregion //Randomizer Private Static Fields

		#region Public Properties

		/// <summary>
		/// Occurs when the renderers draw a chart item.
		/// </summary>
		public event ChartDrawItemEventHandler ChartDrawItem
		{
			// Both the image/Flash/SVG renderer and the PDF renderer get the handler, so one
			// subscription covers every output path. Add and remove must stay symmetric or a
			// handler keeps firing on one renderer after removal.
			add{this.renderCS.ChartDrawItem += value;this.renderPDF.ChartDrawItem += value;}
			remove{this.renderCS.ChartDrawItem -= value;this.renderPDF.ChartDrawItem -= value;}
		}

		/// <summary>
		/// Collection of Series
		/// </summary>
		/// <remarks>
		/// <P>The <b>Series</b> collection can be used to define the following for each charted data series:
		/// <UL>
		/// <LI>The legend label.</LI>
		/// <LI>An array of numeric values (<b>DataPoint</b>).</LI>
		/// <LI>The rendering of the data series.</LI>
		/// </UL></P>
		/// <P>The <b>SeriesCollection</b> collection object is the top-level object in the hierarchy
		/// of Series objects.</P></remarks>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("Infragistics.UltraChart.Resources.Editor.SeriesCollectionEditor, Infragistics.WebUI.UltraChart.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[LocalizedDescription("Web_SR_66")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("Web_SR_1")]
		public SeriesCollection Series
		{
			// The chart's top-level Series collection is the composite chart's collection, so
			// replacing CompositeChart also replaces the collection this property returns.
			get{return CompositeChart.Series;}
		}

		/// <summary>
		/// Contains properties and methods for COMPOSITE CHART.
		/// </summary>
		[LocalizedDescription("SR_20053_5")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public CompositeChartAppearance CompositeChart
		{
			// Each chart type keeps its appearance object in one array slot indexed by its
			// ChartType value; the cast yields null if the slot holds another type.
			get{return chartTypeAppearance[ (int)ChartType.CompositeChart ] as CompositeChartAppearance;}
			set
			{
				// A null assignment never empties the slot; it installs a fresh default appearance
				// bound to this control, so the getter never returns null after a set.
				if ( null == value )
					value = new CompositeChartAppearance( this );
							
				chartTypeAppearance[ (int)ChartType.CompositeChart ] = value;
				// The new appearance must be tied back to this control before the layers are
				// invalidated, so the redraw reads settings that already belong to this chart.
				chartTypeAppearance[ (int)ChartType.CompositeChart ].SetComponent( this );

				// Cached layers were built from the old appearance and would otherwise be reused.
				InvalidateLayers();
			}
		}

		/// <summary>
		/// Resets the <see cref="CompositeChart"/> property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetCompositeChart()
		{
			this.CompositeChart.Reset();
		}
		#endregion //Public Properties

		#region Overridden Base Class Properties

			/// <summary>
			/// This property is not meant for use as it is not applicable to this control type.
			/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public override string ToolTip 
			{
				get 
				{
					return base.ToolTip;
				}

				set 
				{
					base.ToolTip = value;
				}
			}
			#endregion //Overridden Base Class Properties

		#region Overridden Base Class Member Methods

			/// <summary>
			/// Added to satisfy the new version of DataBoundControl
			/// </summary>
			protected override void PerformSelect()
			{
				// With DataSourceID binding, OnDataBinding is raised inside the select callback
				// instead, so DataBinding fires exactly once on either path.
				if(!this.IsBoundUsingDataSourceID) 
					this.OnDataBinding(EventArgs.Empty); 
				// The view may call back synchronously or later; the flags below are set right
				// after Select is issued either way.
				this.GetData().Select(this.CreateDataSourceSelectArguments(), new DataSourceViewSelectCallback(this.OnDataSourceViewSelectCallback));
				// Cleared after the select so the next request for data does not run another
				// select in the same cycle.
				this.RequiresDataBinding = false;
				this.MarkAsDataBound();
				this.OnDataBound(EventArgs.Empty);
			}

			/// <summary>
			/// Handles the OnDataSourceViewSelectCallback event on the chart control
			/// </summary>
			/// <param name="retrievedData"></param>
			private void OnDataSourceViewSelectCallback(System.Collections.IEnumerable retrievedData)
			{

				// Counterpart to the check in PerformSelect: here DataBinding fires only for
				// DataSourceID binding.
				if(this.IsBoundUsingDataSourceID) 
					this.OnDataBinding(EventArgs.Empty);
				
				this.PerformDataBinding(retrievedData);
			}

			/// <summary>
			/// Performs the Control's DataBinding using the <see cref="UltraChart.DataSource"/> property
			/// of the control.
			/// <see cref="UltraChart.DataSource"/>
			/// </summary>
			/// <param name="retrievedData">DataSource assigned to the data member.</param>
			protected override void PerformDataBinding(System.Collections.IEnumerable retrievedData)
			{
				base.PerformDataBinding(retrievedData);
				// A null result leaves the chart's existing data in place instead of clearing it.
				if (retrievedData != null)
				{
					dataAppearance.DataSource = retrievedData;
					// The data source is assigned first because DataBind reads it.
					this.dataAppearance.DataBind();
				}
			}

			/// <summary>
			/// This property is not meant for use as it is not applicable to this control type.
			/// </summary>
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public override bool EnableTheming 
			{
				get 
				{
					return base.EnableTheming;
				}
				set 
				{
					base.EnableTheming = value;
				}
			}

			/// <summary>
			/// This property is not meant for use as it is not applicable to this control type.
			/// </summary>
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public override System.Web.UI.WebControls.FontInfo Font
			{
				get 
				{
					return base.Font;
				}
			}

			/// <summary>
			/// This property is not meant for use as it is not applicable to this control type.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
			public override string CssClass
			{
				get 
				{
					return base.CssClass;
				}
				set 
				{
					base.CssClass = value;
				}
			}

			/// <summary>
			/// This property is not meant for use as it is not applicable to this control type.
			/// </summary>
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public override System.Drawing.Color ForeColor
			{
				get 
				{
					return base.ForeColor;
				}
				set 
				{
					base.ForeColor = value;
				}
			}
		#endregion //Overridden Base Class Member Methods

		/// <summary>
		/// This Property sets up UltraChart with BoxChart.
		/// For Descriptions of the class variables please refer to the BoxChartAppearance class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("SR_20061_2")]
		[LocalizedCategory("Win_SR_1")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public BoxChartAppearance    BoxChart 
		{  
			get { return (BoxChartAppearance)this.chartTypeAppearance[(int)ChartType.Box]; }
			set
			{
				if(value==null)
				{
					value = new BoxChartAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Box] = value;
				this.chartTypeAppearance[(int)ChartType.Box].SetComponent(this);
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}
		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBoxChart()
		{
			return this.BoxChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the BoxChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBoxChart()
		{
			this.BoxChart.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with ProbabilityChart.
		/// For Descriptions of the class variables please refer to the ProbabilityChartAppearance class.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("SR_20061_Probability")]
		[LocalizedCategory("Win_SR_1")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ProbabilityChartAppearance ProbabilityChart 
		{
			get { return (ProbabilityChartAppearance)this.chartTypeAppearance[(int)ChartType.Probability]; }
			set
			{
				if(value==null)
					value = new ProbabilityChartAppearance(this);
						
				this.chartTypeAppearance[(int)ChartType.Probability] = value;
				this.chartTypeAppearance[(int)ChartType.Probability].SetComponent(this);
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeProbabilityChart() 
		{
			return this.ProbabilityChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the ProbabilityChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetProbabilityChart()
		{
			this.ProbabilityChart.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with PointChart3D.
		/// For Descriptions of the class variables please refer to the PointChart3DAppearance class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedCategory("Win_SR_1")]
		[LocalizedDescription("SR_20062_54")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PointChart3DAppearance PointChart3D
		{
			get
			{
				return (PointChart3DAppearance)this.chartTypeAppearance[(int)ChartType.Point3D];
			}
			set
			{
				if(value==null)
				{
					value = new PointChart3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Point3D] = value;
				this.chartTypeAppearance[(int)ChartType.Point3D].SetComponent(this);
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePointChart3D() 
		{
			return this.PointChart3D.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the PointChart3D Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetPointChart3D()
		{
			this.PointChart3D.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with Funnel Chart.
		/// For Descriptions of the class variables please refer to the FunnelChartAppearance class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("SR_20062_47")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public FunnelChartAppearance FunnelChart 
		{  
			get { return (FunnelChartAppearance)this.chartTypeAppearance[(int)ChartType.Funnel]; }
			set 
			{
				if(value==null)
				{
					value = new FunnelChartAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Funnel] = value;
				// Calls SetComponent on value directly; value is the object just stored in the
				// slot, so this matches the other setters.
				value.SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeFunnelChart() 
		{
			return this.FunnelChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the FunnelChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetFunnelChart()
		{
			this.FunnelChart.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with Funnel3D chart.
		/// For Descriptions of the class variables please refer to the Funnel3DAppearance class.
		/// </summary>
		[LocalizedDescription("SR_20062_48")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Funnel3DAppearance FunnelChart3D
		{  
			get { return (Funnel3DAppearance)this.chartTypeAppearance[(int)ChartType.Funnel3D]; }
			set 
			{
				if(value==null)
				{
					value = new Funnel3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Funnel3D] = value;
				this.chartTypeAppearance[(int)ChartType.Funnel3D].SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeFunnelChart3D() 
		{
			return this.FunnelChart3D.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the FunnelChart3D Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetFunnelChart3D()
		{
			this.FunnelChart3D.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with Pyramid Chart.
		/// For Descriptions of the class variables please refer to the PyramidChartAppearance class.
		/// </summary>
		[LocalizedDescription("SR_20062_49")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public PyramidChartAppearance PyramidChart
		{  
			get { return (PyramidChartAppearance)this.chartTypeAppearance[(int)ChartType.Pyramid]; }
			set 
			{
				if(value==null)
				{
					value = new PyramidChartAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Pyramid] = value;
				this.chartTypeAppearance[(int)ChartType.Pyramid].SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializePyramidChart() 
		{
			return this.PyramidChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the PyramidChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetPyramidChart()
		{
			this.PyramidChart.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with Pyramid Chart3D.
		/// For Descriptions of the class variables please refer to the Pyramid3DAppearance class.
		/// </summary>
		[LocalizedDescription("SR_20062_50")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Pyramid3DAppearance PyramidChart3D
		{  
			get { return (Pyramid3DAppearance)this.chartTypeAppearance[(int)ChartType.Pyramid3D]; }
			set 
			{
				if(value==null)
				{
					value = new Pyramid3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Pyramid3D] = value;
				this.chartTypeAppearance[(int)ChartType.Pyramid3D].SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializePyramidChart3D() 
		{
			return this.PyramidChart3D.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the PyramidChart3D Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetPyramidChart3D()
		{
			this.PyramidChart3D.Reset();
		}
		/// <summary>
		/// This Property sets up UltraChart with Cone3DChart.
		/// For Descriptions of the class variables please refer to the Cone3DChartAppearance class.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("SR_20062_51")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Cone3DAppearance ConeChart3D
		{  
			get { return (Cone3DAppearance)this.chartTypeAppearance[(int)ChartType.Cone3D]; }
			set 
			{
				if(value==null)
				{
					value = new Cone3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Cone3D] = value;
				this.chartTypeAppearance[(int)ChartType.Cone3D].SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeConeChart3D() 
		{
			return this.ConeChart3D.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the ConeChart3D Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetConeChart3D()
		{
			this.ConeChart3D.Reset();
		}

		/// <summary>
		/// Renders the chart to a System.Drawing.Image object and calls save
		/// on the object using the stream, format, and copies of the 
		/// specified imageSize and resolution to give callers the ability to
		/// render a chart at a different resolution and size from the Width 
		/// and Height properties of the chart control.
		/// </summary>
		/// <param name="stream">The stream to which the image is to be saved.</param>
		/// <param name="format">
		/// One of the <see cref="System.Drawing.Imaging.ImageFormat"/> values that specify
		/// the fromat of the image.
		/// </param>
		/// <param name="imageSize">
		/// The size in pixels to use when renderering the image.
		/// </param>
		/// <param name="resolution">
		/// The resolution setting you want to use for the rendered image.
		/// </param>
		public virtual void SaveTo(
			System.IO.Stream stream, 
			System.Drawing.Imaging.ImageFormat format,
			System.Drawing.Size imageSize,
			System.Drawing.SizeF resolution)
		{
			// sync the data before rendering in case we're 
			// in manual databind mode...
			if (this.RequiresDataBinding && this.IsBoundUsingDataSourceID
				||	 this.DataSource is System.Web.UI.DataSourceControl
				)
				this.PerformSelect();

			// The scene is rebuilt at the requested pixel size rather than at the control's Width
			// and Height.
			this.chartCore.SetSize( imageSize.Width, imageSize.Height );
			this.chartCore.DrawChart( );

			// The renderer's current image resolution is captured before the export render
			// replaces the image, so it can be restored afterwards.
			SizeF origImageRes = new SizeF(
				renderCS.chartImage.HorizontalResolution, 
				renderCS.chartImage.VerticalResolution 
				);

			renderCS.RenderChart( this.chartCore.SceneGraph, imageSize, resolution );

			// The bitmap is disposed once saved, so the stream keeps only the encoded bytes.
			using (Bitmap bitmap = renderCS.GetImage())
				bitmap.Save(stream, format);

			// Restores the control's own size and re-renders at the original resolution so later
			// page rendering is not left at the export size or dpi. The scene is redrawn only by
			// the next DrawChart, and the image size passed here is still the export size.
			this.chartCore.SetSize( WidthInPix, HeightInPix );
			renderCS.RenderChart( this.chartCore.SceneGraph, imageSize, origImageRes );
		}


		RenderingType IChartComponent.RenderingType 
		{
			get 
			{
				// Without a deployment scenario the control falls back to plain image rendering.
				return this.DeploymentScenario == null ? RenderingType.Image : this.DeploymentScenario.RenderingType;
			}
		}

		/// <summary>
		/// The preferred method of exporting the chart display in the 
		/// specified rendering output. Renders the chart chart object and
		/// calls save on the object using the export stream, format.
		/// </summary>
		/// <param name="stream">The stream to which the image is to be saved.</param>
		/// <param name="renderingType">The rendering type</param>
		public virtual void SaveTo( System.IO.Stream stream, RenderingType renderingType )
		{
			// Same pre-select as the image overload: DataSourceID binding still pending, or a
			// DataSourceControl set directly as DataSource, forces data to load before rendering.
			if ( 
					 this.RequiresDataBinding && this.IsBoundUsingDataSourceID || 
					 this.DataSource is System.Web.UI.DataSourceControl
					 )
				this.PerformSelect();

			// Flash and SVG output go to the stream only once, so the dirty flag set by drawing is
			// put back afterwards and the control's normal page rendering still treats the chart
			// as it did before.
			bool oldDirtyState = this.chartCore.Dirty;

			switch ( renderingType )
			{
				case RenderingType.Flash:
					// The renderer's Flash and SVG container fields are shared state; locking on
					// the renderer keeps one export from seeing another's container while a render
					// is running.
					lock ( this.renderCS )
					{
						this.chartCore.DrawChart( );
						// create the .swf container
						// always open the file without the default script injection logic
						this.renderCS.FlashContainer = new FlashContainer();
						// Passing null for the script and output arguments opens the container
						// without the default script injection; output is written to the stream
						// only at CloseFile.
						this.renderCS.FlashContainer.CreateFile( null, this, null, WidthInPix, HeightInPix, null );
						// render the chart - not dependent on a particular device context!
						this.renderCS.RenderChart( this.chartCore.SceneGraph, WidthInPix, HeightInPix );
						// have the flash container serialize the raw image data as an embedded image resource
						this.renderCS.FlashContainer.CloseFile( stream, this, false );
						// disassociate the inner flash container
						this.renderCS.FlashContainer = null;
					}
					break;
				case RenderingType.Svg:
					lock ( this.renderCS )
					{
                    	// Unlike the Flash branch, the size is set explicitly first so the scene
                    	// matches the dimensions handed to the SVG container.
                    	this.chartCore.SetSize( WidthInPix, HeightInPix );
						this.chartCore.DrawChart( );
						// create the .svg container
						// always open the file without the default script injection logic
						this.renderCS.SvgContainer = new SvgContainer();
						// The SVG container writes straight to the target stream from creation,
						// unlike Flash, which gets the stream only when closed.
						this.renderCS.SvgContainer.CreateFile( stream, null, this, null, WidthInPix, HeightInPix, null, null );
						// render the chart - not dependent on a particular device context!
						this.renderCS.RenderChart( this.chartCore.SceneGraph, WidthInPix, HeightInPix );
						// have the container do whatever it is supposed to
						this.renderCS.SvgContainer.CloseFile( false );
						// disassociate the inner svg container
						this.renderCS.SvgContainer = null;
					}
					break;
				case RenderingType.Image:
				default:
					// Anything other than Flash or SVG falls back to the bitmap overload, which
					// saves a BMP.
					this.SaveTo( stream, ImageFormat.Bmp );
					break;
			}

			// Restore the old dirty state; these markups are rendered to the stream only once.
			this.chartCore.Dirty = oldDirtyState;
		}

		/// <summary>
		/// This Property sets up UltraChart with SplineArea3D chart.
		/// For Descriptions of the class variables please refer to the SplineAreaChart3DAppearance class.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("SR_SplineAreaChart3D")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public SplineAreaChart3DAppearance SplineAreaChart3D
		{
			get { return (SplineAreaChart3DAppearance)this.chartTypeAppearance[(int)ChartType.AreaSpline3D]; }
			set 
			{
				if(value==null)
				{
					value = new SplineAreaChart3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.AreaSpline3D] = value;
				this.chartTypeAppearance[(int)ChartType.AreaSpline3D].SetComponent( this );
				((IChartComponent)this).Invalidate(CacheLevel.LayerLevelCache);
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeSplineAreaChart3D()
		{
			return this.SplineAreaChart3D.ShouldSerialize();
		}
		/// <summary>
		/// Resets the SplineAreaChart3D Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetSplineAreaChart3D()
		{
			this.SplineAreaChart3D.Reset();
		}
		
		/// <summary>
		/// This Property sets up UltraChart with SplineChart3D.
		/// For Descriptions of the class variables please refer to the SplineChart3DAppearance class.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("SR_SplineChart3D")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public SplineChart3DAppearance SplineChart3D
		{
			get { return (SplineChart3DAppearance)this.chartTypeAppearance[(int)ChartType.LineAreaSpline3D]; }
			set 
			{
				if(value==null)
				{
					value = new SplineChart3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.LineAreaSpline3D] = value;
				this.chartTypeAppearance[(int)ChartType.LineAreaSpline3D].SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// This Property sets up UltraChart with TreeMap Chart.
		/// For Descriptions of the class variables please refer to the TreeMapChartAppearance class.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("Win_SR_1")]
		[LocalizedDescription("SR_20061_TreeMap")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public TreeMapChartAppearance TreeMapChart
		{
			get { return (TreeMapChartAppearance)this.chartTypeAppearance[(int)ChartType.TreeMap]; }
			set 
			{
				if(value==null)
					value = new TreeMapChartAppearance(this);
						
				this.chartTypeAppearance[(int)ChartType.TreeMap] = value;
				this.chartTypeAppearance[(int)ChartType.TreeMap].SetComponent(this);
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTreeMapChart() 
		{
			return this.TreeMapChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the TreeMapChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTreeMapChart()
		{
			this.TreeMapChart.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with HistogramChart.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("Web_SR_Histogram")]
		[LocalizedCategory("Web_SR_1")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HistogramChartAppearance HistogramChart
		{
			get 
			{ 
				return (HistogramChartAppearance)this.chartTypeAppearance[(int)ChartType.Histogram]; 
			}
			set
			{									
				if(value == null)
				{
					value = new HistogramChartAppearance( this );
				}

				this.chartTypeAppearance[(int)ChartType.Histogram] = value;
				this.chartTypeAppearance[(int)ChartType.Histogram].SetComponent( this );

				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeHistogramChart() 
		{
			return this.HistogramChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the HistogramChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHistogramChart()
		{
			// Unlike the other Reset methods, this goes through the setter with null, which
			// installs a fresh default HistogramChartAppearance and invalidates the cached layers.
			this.HistogramChart = null;
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] 
        protected virtual bool ShouldSerializeSplineChart3D()
		{
			return this.SplineChart3D.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the SplineChart3D Property to its default state.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetSplineChart3D()
		{
			this.SplineChart3D.Reset();
		}

		/// <summary>
		/// Gets/sets SmoothingMode. SmoothingMode specifies whether lines, 
		/// curves, and the edges of filled areas use smoothing (also called antialiasing). 
		/// One exception is that path gradient brushes do not obey the smoothing mode. 
		/// Areas filled using a PathGradientBrush are rendered the same way (aliased) regardless 
		/// of the SmoothingMode property.
		/// The HighSpeed and HighQuality values enable antialiasing. 
		/// There is no difference between HighSpeed and Default, 
		/// and there is no difference between HighQuality and AntiAlias.
		/// </summary>
		[LocalizedCategory("Web_SR_1")]
		[LocalizedDescription("Web_SR_67")]
		[DefaultValue(SmoothingMode.AntiAlias)]
		public virtual SmoothingMode SmoothingMode
		{
			get
			{
				return _SmoothingMode;
			}
			set
			{
				_SmoothingMode = value;
				// Cached layers were drawn with the old smoothing mode, so they are dropped.
				// TextRenderingHint does not invalidate them on set.
				InvalidateLayers();
			}
		}

		/// <summary>
		/// Renders directly into a graphics object to create PDF friendly graphics.
		/// </summary>
		/// <param name="g">The graphics object of a PDF document.</param>
		public void RenderPdfFriendlyGraphics(Graphics g)
		{
			int _width, _height;
			// Width.Value is taken as a pixel count whatever the Unit type is; fractional values
			// are truncated, e.g. 400.7 becomes 400.
			_width = (int)this.Width.Value;
			_height = (int)this.Height.Value;		
	
			this.RenderPdfFriendlyGraphics(g, _width, _height);
		}

		/// <summary>
		/// Renders directly into a graphics object to create PDF friendly graphics.
		/// </summary>
		/// <param name="g">The graphics object of a PDF document.</param>
		/// <param name="width">The width of the chart to be rendered.</param>
		/// <param name="height">The height of the chart to be rendered.</param>
		public void RenderPdfFriendlyGraphics(Graphics g, int width, int height)
		{
				// The core keeps this size after the call; nothing restores the control's own size
				// here.
				ChartCore.SetSize(width,height);
				ChartCore.DrawChart();
				// Drawn through the PDF renderer into the caller's Graphics, so no bitmap is
				// produced.
				renderPDF.RenderChart(ChartCore.SceneGraph, width, height, g);
		}

		/// <summary>
		/// Gets/sets the rendering method that will be applied to all text elements.
		/// </summary>
		[LocalizedCategory("Web_SR_1")]
		[DefaultValue(TextRenderingHint.SystemDefault)]
		[LocalizedDescription("Web_SR_68")]
		public virtual TextRenderingHint TextRenderingHint
		{
			get 
			{
				return _TextRenderingHint;
			}
			set 
			{
				_TextRenderingHint = value;
			}
		}
	}

	#region DesignUtil Class

	/// <summary>
	/// This class is used to provide information about hidden properties in appearance and data classes in the design time. Service Pack 2. VS.NET 05.
	/// </summary>
	[ EditorBrowsable( EditorBrowsableState.Never )
	, Browsable( false ) ]
	public class DesignUtil
	{
		/// <summary>
		/// This property returns _PlaceHolder class type.
		/// </summary>
		/// <returns>Type</returns>
		public static Type GetResourcesAppearancePlaceHolderType() { return typeof( Infragistics.UltraChart.Resources.Appearance._PlaceHolder ); }
		
		/// <summary>
		/// This property returns _PlaceHolder class type.
		/// </summary>
		/// <returns>Type</returns>
		public static Type GetDataPlaceHolderType() { return typeof( Infragistics.UltraChart.Data._PlaceHolder ); }
	}

	#endregion DesignUtil Class
}
