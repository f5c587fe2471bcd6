/*
 * Writes the HTML for a captcha control as one outer div carrying the control's ClientID, class
 * and size. In default protection mode it creates a new GUID per render, stores the image settings
 * (with Text set to the captcha value) in Session under that key, and emits an image pointing at
 * WebCaptchaImage.axd with the same key, or a text challenge, followed by the info label, input
 * editor, audio and refresh links and the submit button. In invisible-input mode only the hidden
 * text box is rendered. Finally, after a failed validation outside design mode and callbacks, the
 * error message goes into a span or an external label.
 */
using System;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using WebButton = System.Web.UI.WebControls.ImageButton;
using WebButtonType = System.Web.UI.WebControls.ButtonType;
using WebButtonColumn = System.Web.UI.WebControls.ButtonColumnType;
using ImageButton = System.Web.UI.WebControls.ImageButton;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Renders the captcha control.
    /// </summary>
    public class CaptchaRenderer : RendererBase
    {
        internal const string RefreshButtonMarker = "RefreshButton";
        internal const string AudioButtonMarker = "AudioButton";
        /// <summary>
        /// Static image resolved through StyleBot and shown when no session-backed image can be
        /// served: design mode, no Page, or session unavailable.
        /// </summary>
        internal const string DefaultCaptchaImageName = "igc_DefautImage.gif";
        /// <summary>
        /// Reassigned at the start of each RenderContents from Control; the code below assumes
        /// Control is a WebCaptcha.
        /// </summary>
        private WebCaptcha _webCaptcha;

        /// <summary>
        /// Render control's contents
        /// </summary>
        /// <param name="writer">Html writer</param>
        protected internal override void RenderContents( HtmlTextWriter writer )
        {
            _webCaptcha = this.Control as WebCaptcha;

            // Whatever the base writes comes before the outer container div.
            base.RenderContents( writer );

            // Attributes added to the writer collect until the next RenderBeginTag, so all the Id,
            // class and style calls here land on the Div opened below.
            writer.AddAttribute( HtmlTextWriterAttribute.Id, _webCaptcha.ClientID );
            if ( _webCaptcha.ProtectionMode == ProtectionMode.Default )
            {
                writer.AddAttribute( HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString( StyleBot.Style.CaptchaContainer ) );
            }

            if ( _webCaptcha.Width.IsEmpty == false )
            {
                writer.AddStyleAttribute( HtmlTextWriterStyle.Width, _webCaptcha.Width.ToString() );
            }

            if ( _webCaptcha.Height.IsEmpty == false )
            {
                writer.AddStyleAttribute( HtmlTextWriterStyle.Height, _webCaptcha.Height.ToString() );
            }

            writer.RenderBeginTag( HtmlTextWriterTag.Div );

            #region Protected Branch
            bool sessionIsOffline = false;

            // Probes whether session state can be used; Page.Session throws when session state is
            // disabled for the page, and that exception is caught and treated like a missing
            // session.
            try
            {
                if ( Page != null &&
                     ( Page.Session != null && Page.Session != null ) )
                {
                    System.Web.SessionState.HttpSessionState session = Page.Session;
                }
                else
                {
                    sessionIsOffline = true;
                }
            }
            catch ( Exception )
            {
                sessionIsOffline = true;
            }

            if ( _webCaptcha.ProtectionMode == ProtectionMode.Default )
            {
                // A fresh key is made on every render, so each render with a live session adds a
                // new Session entry, and the image and audio URLs below carry this same key.
                string guid = Guid.NewGuid().ToString();
                if ( DesignMode == false &&
                     _webCaptcha.Page != null &&
                     sessionIsOffline == false )
                {
                    // SaveState 
                    _webCaptcha.CaptchaImageSettings.Text = _webCaptcha.Value;
                    // The settings object itself is stored, so Session holds the Text assigned on
                    // the line before along with all the image options.
                    _webCaptcha.Page.Session[ guid ] = _webCaptcha.CaptchaImageSettings;
                }

                #region CaptchaRenderer

                // CaptchaRenderer

                writer.AddAttribute( HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString( StyleBot.Style.CaptchaQuestionContainer ) );
                writer.RenderBeginTag( HtmlTextWriterTag.Div );

                if ( _webCaptcha.CaptchaDictionaryMode == CaptchaDictionaryMode.None ||
                     _webCaptcha.CaptchaDictionaryMode == CaptchaDictionaryMode.Words )
                {
                    #region ImageBranch

                    // ImageBranch

                    string src = string.Empty;
                    // With no Page, in design mode, or with session offline nothing was stored
                    // under the guid, so the static default image is used instead of the handler
                    // URL.
                    if ( DesignMode || _webCaptcha.Page == null || sessionIsOffline )
                    {
                        src = StyleBot.ResolveImageUrl( DefaultCaptchaImageName );
                    }
                    else
                    {
                        // The guid in the query string is the Session key under which the settings
                        // were just saved.
                        src = "WebCaptchaImage.axd?guid=" + guid;
                    }
                    writer.AddAttribute( HtmlTextWriterAttribute.Src, src );
                    writer.AddAttribute( HtmlTextWriterAttribute.Title, _webCaptcha.CaptchaImageSettings.Tooltip );
                    writer.AddAttribute( HtmlTextWriterAttribute.Alt, _webCaptcha.CaptchaImageSettings.AltText );
                    // Unit.ToString gives values such as "60px", which become "60" for the HTML
                    // height attribute; a non-pixel unit such as "50%" is written unchanged.
                    writer.AddAttribute( HtmlTextWriterAttribute.Height, _webCaptcha.CaptchaImageSettings.Height.ToString().Replace( "px", string.Empty ) );
                    writer.AddAttribute( HtmlTextWriterAttribute.Width, _webCaptcha.CaptchaImageSettings.Width.ToString().Replace( "px", string.Empty ) );
                    writer.AddAttribute( HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString( StyleBot.Style.CaptchaImage ) );

                    writer.RenderBeginTag( HtmlTextWriterTag.Img );
                    writer.RenderEndTag();
                    #endregion
                }
                else
                {
                    #region TextBranch

                    // TextBranch
                    writer.AddAttribute( HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString( StyleBot.Style.CaptchaLabel ) );
                    writer.RenderBeginTag( HtmlTextWriterTag.Span );
                    // Word-free dictionary modes show the challenge as plain text in a span
                    // instead of an image.
                    writer.WriteLine( _webCaptcha.ChallengeValue );

                    writer.RenderEndTag();
                    #endregion
                }

                if ( string.IsNullOrEmpty( _webCaptcha.CaptchaInfoTextLabel ) == false )
                {
                    writer.AddAttribute( HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString( StyleBot.Style.CaptchaMessage ) );
                    writer.RenderBeginTag( HtmlTextWriterTag.Label );
                    writer.Write( _webCaptcha.CaptchaInfoTextLabel );
                    writer.RenderEndTag();
                }

                // The built-in input editor is rendered only when no external editor ID is set;
                // its CssClass is filled with the default class only when empty, so a user class
                // is kept.
                if ( _webCaptcha.CaptchaEditorID == string.Empty )
                {
                    _webCaptcha.InputValueEditor.ReadOnly = false;
                    if ( string.IsNullOrEmpty( _webCaptcha.InputValueEditor.CssClass ) )
                        _webCaptcha.InputValueEditor.CssClass = StyleBot.GetStyleClassString( StyleBot.Style.CaptchaEditor );
                    _webCaptcha.InputValueEditor.RenderControl( writer );
                }
                writer.RenderEndTag();


                writer.AddAttribute(HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString(StyleBot.Style.CaptchaButtonWrapper));
                writer.RenderBeginTag(HtmlTextWriterTag.Div);

                if (_webCaptcha.AudioButton.Visible)
                {
                    // The audio link reuses the same guid with audio=true added, so it refers to
                    // the same Session entry as the image.
                    writer.AddAttribute("href", "WebCaptchaImage.axd?guid=" + guid + "&audio=true");
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                    _webCaptcha.AudioButton.Render(writer);
                    writer.RenderEndTag();
                }

                if (_webCaptcha.RefreshButton.Visible)
                {
                    // The refresh link gets a client marker attribute and a "#" href; the anchor
                    // itself does not navigate.
                    RunBot.AddXAttribute(writer, ClientAttributeMarker, "RefreshButtonLink");

                    writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                    _webCaptcha.RefreshButton.Render(writer);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();

                if ( string.IsNullOrEmpty( _webCaptcha.SubmitButton.CssClass ) )
                {
                    _webCaptcha.SubmitButton.CssClass = StyleBot.GetStyleClassString( StyleBot.Style.CaptchaSubmitButton );
                }
                _webCaptcha.SubmitButton.RenderControl( writer );

                // Empty div with clear:left so later content starts below any floated captcha
                // parts.
                writer.AddStyleAttribute( "clear", "left" );
                writer.RenderBeginTag( HtmlTextWriterTag.Div );
                writer.RenderEndTag();

                #endregion
            }
            else
            {
                #region Invisible ModeBranch
                // Any protection mode other than Default and InvisibleInputField renders nothing
                // inside the container.
                if ( _webCaptcha.ProtectionMode == ProtectionMode.InvisibleInputField )
                {
                    _webCaptcha.InvisibleTextBox.RenderControl( writer );
                }
                #endregion
            }

            // The message is shown only after a failed validation, and never in design mode or
            // during a callback.
            if ( _webCaptcha.IsValid == false && 
                _webCaptcha.IsDesignMode == false &&
                RunBot.IsCallback == false )
            {
                if ( string.IsNullOrEmpty( _webCaptcha.CaptchaErrorLabelID ) )
                {
                    writer.AddAttribute( HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString( StyleBot.Style.CaptchaValidationMessage ) );
                    writer.RenderBeginTag( HtmlTextWriterTag.Span );
                    writer.Write( _webCaptcha.ErrorMessage );
                    writer.RenderEndTag();
                }
                else if ( string.IsNullOrEmpty( _webCaptcha.CaptchaErrorLabelID ) == false )
                {
                    // Page.FindControl searches only the page's own naming container; if the ID is
                    // not found or the control has no Text, the message is not shown.
                    ITextControl messageLabel = Page.FindControl( _webCaptcha.CaptchaErrorLabelID ) as ITextControl;
                    if ( messageLabel != null )
                    {
                        messageLabel.Text = _webCaptcha.ErrorMessage;
                    }
                }
            }

            #endregion

            writer.RenderEndTag(); // end WebCaptcha container
        }
    }
}
