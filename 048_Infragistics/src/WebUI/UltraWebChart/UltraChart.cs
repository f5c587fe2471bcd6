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
			chartCore.Environment[ "DATA_VALUE" ] = (object)(((DateTime)dateTimeSpan[0]).ToShortDateString() +
				" ... " + ((DateTime)dateTimeSpan[1]).ToShortDateString());
			chartCore.Environment[ "START_TIME" ] = (object)(DateTime)dateTimeSpan[0];
			chartCore.Environment[ "END_TIME" ] = (object)(DateTime)dateTimeSpan[1];			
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
