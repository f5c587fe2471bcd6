/*
 * Writes the progress bar's HTML on the server. The base first renders the hidden client-state
 * input, and then an outer container div is emitted carrying the control's ID, title, size and
 * style. Inside it come a background div, a background label, a fill element and a foreground
 * label. CalculateSnapping turns the current value into a percentage string, and RenderContents
 * positions the fill and the foreground label by writing that string, or its negation, to left or
 * top depending on orientation. RenderContents assigns _progressBar before calling
 * CalculateSnapping, because both read the control through that field.
 */
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.DisplayControls
{
	/// <summary>
	/// The renderer for the <see cref="Infragistics.Web.UI.DisplayControls.WebProgressBar"/> control.
	/// </summary>
	public class ProgressBarRenderer : RendererBase
	{
        #region Member Variables

        /// <summary>
        /// Reassigned at the start of every RenderContents call; CalculateSnapping reads it, so it
        /// holds the control only once rendering has begun.
        /// </summary>
        private WebProgressBar _progressBar;

        #endregion //Member Variables

        #region Methods

        #region Protected

        #region RenderContents

        /// <summary>
        /// Renders the markup for the progress bar.
        /// </summary>
        /// <param name="writer"></param>
        protected internal override void RenderContents(HtmlTextWriter writer)
        {
            // save a reference to the control that we are rendering as a WebProgressBar for convenience
            _progressBar = this.Control as WebProgressBar;

            // The base writes and closes the hidden client-state input (skipped in design mode),
            // so none of the attributes added below end up on that input.
            base.RenderContents( writer );

            // we need to call this to render an auto generated style attribute
            AddStyleAttributeToRender(writer);
            // Attributes and styles added from here up to the next RenderBeginTag all land on the
            // container div, so the ID, class, title and size below belong to it.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, _progressBar.ClientID);

			string classString = "";
			
			// The same formatted label text is written twice, once into the background label and
			// once into the foreground label.
			string baseLabelText = _progressBar.FormattedLabel;

			HtmlTextWriterStyle soFillStyle;
			HtmlTextWriterStyle soOtherStyle;
			ProgressBarRoles pbrBackground;
			ProgressBarRoles pbrFill;

            // Horizontal bars offset the fill along left and pin top at 0%, vertical bars offset
            // along top and pin left, and each picks its matching fill and background role
            // classes.
            if (_progressBar.Orientation == ProgressBarOrientation.Horizontal)
            {
                soFillStyle = HtmlTextWriterStyle.Left;
                soOtherStyle = HtmlTextWriterStyle.Top;
                pbrBackground = ProgressBarRoles.Background_Horiz;
                pbrFill = ProgressBarRoles.Fill_Horiz;
            }
            else
            {
                soFillStyle = HtmlTextWriterStyle.Top;
                soOtherStyle = HtmlTextWriterStyle.Left;
                pbrBackground = ProgressBarRoles.Background_Vert;
                pbrFill = ProgressBarRoles.Fill_Vert;
            }

            // container
			classString = StyleBot.GetStyleClassString(0);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);

            // The title falls back to the formatted label when the formatted tooltip is empty.
            if (_progressBar.FormattedTooltip.Length > 0 && _progressBar.FormattedTooltip != null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, _progressBar.FormattedTooltip);
            }
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, _progressBar.FormattedLabel);
            }

            // set up default sizes for the progress bar if none are set

            if ( _progressBar.Height.ToString().Length <= 0 )
            {
                // An unset Height gives an empty Unit string, so a default is used instead: 30px
                // for a horizontal bar and 100px for a vertical one.
                writer.AddStyleAttribute( HtmlTextWriterStyle.Height, _progressBar.Orientation == ProgressBarOrientation.Horizontal ? "30px" : "100px" );
            }
            else
			{
				writer.AddStyleAttribute( HtmlTextWriterStyle.Height, _progressBar.Height.ToString() );
			}

			if ( _progressBar.Width.ToString().Length <= 0 )
			{
				// The width default mirrors the height default, so when both are unset the long
				// side is 100px and the short side 30px.
				writer.AddStyleAttribute( HtmlTextWriterStyle.Width, _progressBar.Orientation == ProgressBarOrientation.Horizontal ? "100px" : "30px" );
			}
            else
			{
				writer.AddStyleAttribute( HtmlTextWriterStyle.Width, _progressBar.Width.ToString() );
			}

            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            // inner div
			classString = StyleBot.GetStyleClassString(1);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            // background div (goes behind the "fill")
			classString = StyleBot.GetStyleClassString(2) + " " + StyleBot.GetStyleClassString((int)pbrBackground);
            // The background div has no content and is closed right away; it carries the back
            // marker and the orientation's background role class.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);
            AddXAttribute( writer, RendererBase.ClientAttributeMarker, "back" );
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();

            // Computed once and reused for every offset below; a bar at 25% progress with no snap
            // interval gets 75%.
            string fillValues = CalculateSnapping();

            // label elements

            classString = StyleBot.GetStyleClassString(2);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            // background label (goes behind fill label)

			classString = StyleBot.GetStyleClassString(3) + " " + StyleBot.GetStyleClassString((int)ProgressBarRoles.BackgroundLabel);
            // The background label span sits in its own wrapper div, which is closed immediately
            // after the span.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);
            AddXAttribute( writer, RendererBase.ClientAttributeMarker, "b_label" );
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.Write( baseLabelText );
            writer.RenderEndTag();

            writer.RenderEndTag();

            // Fill
			classString = StyleBot.GetStyleClassString(2);

			// The fill is a wrapper div holding an inner fill div; the wrapper's offset along the
			// fill axis depends on FillMode and FillDirection.
			writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);

			// assumptions of fill
			// fills always start at 0 for whatever orientation
			writer.AddStyleAttribute( soOtherStyle, "0%" );
			
			// fills use their width or height properties

            if (_progressBar.FillMode == ProgressBarFillMode.Auto)
            {
                // In Auto mode the wrapper and the fill div get equal and opposite offsets: with
                // fillValues 75%, Normal gives the wrapper -75% and the fill 75%, while Reverse
                // swaps the signs.
                if (_progressBar.FillDirection == ProgressBarFillDirection.Normal)
                {
                    writer.AddStyleAttribute(soFillStyle, "-" + fillValues);
                }
                else
                {
                    writer.AddStyleAttribute(soFillStyle, fillValues);
                }
            }
            else
            {
                // Outside Auto mode the wrapper stays at 0% and only the inner fill div is offset.
                writer.AddStyleAttribute(soFillStyle, "0%");
            }
            // client render root
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            classString = StyleBot.GetStyleClassString((int)pbrFill) + " " + StyleBot.GetStyleClassString(2);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);
            writer.AddStyleAttribute( soOtherStyle, "0%" );
            AddXAttribute(writer, RendererBase.ClientAttributeMarker, "fill");

            if ( _progressBar.FillMode == ProgressBarFillMode.Auto )
            {
                if ( _progressBar.FillDirection == ProgressBarFillDirection.Normal )
                {
                    writer.AddStyleAttribute( soFillStyle, fillValues );
				}
				else
				{
                    writer.AddStyleAttribute(soFillStyle, "-" + fillValues);
                }
			}
			else
			{
                // Non-Auto offsets have the opposite sign to the Auto fill offsets: with
                // fillValues 75%, Normal moves the fill div by -75%.
                if (_progressBar.FillDirection == ProgressBarFillDirection.Normal)
                {
                    writer.AddStyleAttribute(soFillStyle, "-" + fillValues);
				}
				else
				{
                    writer.AddStyleAttribute(soFillStyle, fillValues);
                }
            }

            // DesignMode is true when there is no HttpContext, and in that case the fill div is
            // given the control's own height and width explicitly.
            if (DesignMode)
            {
                writer.AddStyleAttribute("height", _progressBar.Height.ToString());
                writer.AddStyleAttribute("width", _progressBar.Width.ToString());
            }
            // The fill div has no content and is closed at once; the next end tag closes its
            // wrapper.
            writer.RenderBeginTag( HtmlTextWriterTag.Div );
			writer.RenderEndTag();

            writer.RenderEndTag();
            // foreground label

            classString = StyleBot.GetStyleClassString(2);

            // The foreground label follows the Auto-mode fill pattern whatever the FillMode: its
            // wrapper gets the negated offset for Normal and the plain offset for Reverse, and the
            // span gets the opposite sign.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);
            writer.AddStyleAttribute(soOtherStyle, "0%");

            // position and clip the foreground label to match the fill
            if (_progressBar.FillDirection == ProgressBarFillDirection.Normal)
            {
                writer.AddStyleAttribute(soFillStyle, "-" + fillValues);
            }
            else
            {
                writer.AddStyleAttribute(soFillStyle, fillValues);
			}

            writer.RenderBeginTag(HtmlTextWriterTag.Div);

			classString = StyleBot.GetStyleClassString(3) + " " + StyleBot.GetStyleClassString((int)ProgressBarRoles.ForegroundLabel);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);
            writer.AddStyleAttribute(soOtherStyle, "0%");
            AddXAttribute(writer, RendererBase.ClientAttributeMarker, "f_label");

            if ( _progressBar.FillDirection == ProgressBarFillDirection.Normal )
            {
                writer.AddStyleAttribute( soFillStyle, fillValues );
            }
            else
            {
                writer.AddStyleAttribute(soFillStyle, "-" + fillValues);
            }

                
            writer.RenderBeginTag(HtmlTextWriterTag.Span);

            writer.Write(baseLabelText);

            // These four end tags close, in order, the label span, the foreground wrapper, the
            // inner div and the container div.
            writer.RenderEndTag();

            writer.RenderEndTag();

            writer.RenderEndTag();

            writer.RenderEndTag();
        } 
        #endregion //RenderContents

        /// <summary>
        /// Returns the unfilled share of the bar as an invariant-culture percentage string: 100
        /// minus the progress percentage, cut down to a whole number of snap steps. For example,
        /// Minimum 0, Maximum 200 and FixedValue 50 give 25; a 10% interval snaps that to 20, and
        /// the method returns 80%.
        /// </summary>
        protected string CalculateSnapping()
        {
            //Set the background positioning
            double periphery = 100.0 * (_progressBar.FixedValue - _progressBar.Minimum) /
                                             (_progressBar.Maximum - _progressBar.Minimum);

            Unit interval = _progressBar.SnapInterval;

            double snappedWidth;

            // A zero or negative interval turns snapping off, and the raw percentage is used.
            if ( interval.Value > 0.0 )
            {
                if ( interval.Type == UnitType.Percentage )
                {
                    // The int cast truncates toward zero: 25 with a 10% step gives 2 steps, and
                    // any progress below one step gives 0 steps, which returns 100%.
                    int C = (int)(periphery / interval.Value);
                    snappedWidth = C * interval.Value;
                }
				else
				{

                    // A non-percentage interval is converted against the bar's length along the
                    // fill axis. For example, 5px on a 50px bar is a 10% step.
                    double barLength = _progressBar.Orientation == ProgressBarOrientation.Horizontal ? _progressBar.Width.Value : _progressBar.Height.Value;
                    if ( barLength <= 0.0 )
                    {
                        // matches the 100px default length rendered along the fill axis
                        barLength = 100.0;
                    }
                    // Turns the unit step into a percentage of the bar's length, then snaps
                    // exactly as the percentage branch does.
                    double scalePct = 100.0 * interval.Value / barLength;
                    int C = (int)(periphery / scalePct);
                    snappedWidth = C * scalePct;
                }
            }
			else
			{
                // Without snapping, 25% progress returns 75%.
                snappedWidth = periphery;
            }

			// The number is formatted with the invariant culture, so it always uses a decimal point.
			return ( 100.0 - snappedWidth ).ToString( CultureInfo.InvariantCulture ) + "%";
        }

        #endregion //Protected
        #endregion //Methods
    }
}
