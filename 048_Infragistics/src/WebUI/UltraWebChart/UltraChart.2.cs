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


namespace Infragistics.WebUI.UltraWebChart
{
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


                    // A missing or empty Z-INDEX style counts as 0. Any other value must parse as
                    // an integer, or int.Parse throws while rendering. The five layers then take
                    // consecutive indexes, so a Z-INDEX of 10 yields {$Z0}..{$Z4} = 10..14.
                    int zOrder = this.Style[ "Z-INDEX" ] == null || this.Style[ "Z-INDEX" ].Length == 0 ? 0 : int.Parse( this.Style[ "Z-INDEX" ] );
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
