/*
 * Renders a server-side spell-check dialog: on each request it reads the text and checker options
 * posted in the form, configures a checker engine, collects the misspelled words with their
 * suggestions, and writes the dialog markup followed by a client-side creation script.
 * CreateChildControls runs RequestValues first, then either builds the default wrapper, text
 * panel, inputs and buttons or adopts controls from a template that carry the same IDs. Render
 * then runs the check and hands the result to WebSpellCheckerDialogRenderer. Styling comes from
 * app styling through WebAgent or from a style sheet file, falling back to a CSS resource embedded
 * in the assembly. Posted dictionary file names are accepted only when they resolve inside the
 * application folder.
 */
#region Using directives

using System; 
using System.Drawing ; 
using System.Collections ;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebSpellChecker;
using System.Reflection;

using System.Drawing.Design;
using System.Globalization;

using System.Collections.Generic;
using Infragistics.WebUI.WebControls;
using Style = Infragistics.WebUI.Shared.Style;
#endregion Using directives

namespace Infragistics.WebUI.WebSpellChecker
{
    using Util = Infragistics.WebUI.Shared.Util;
	/// <summary>
	/// Class to render the spell checker UI.
	/// </summary>
	[ LicenseProvider( typeof( UltraLicenseProvider ) )]
    [ToolboxData("<{0}:WebSpellCheckerDialog runat=server></{0}:WebSpellCheckerDialog>")]
    [ Infragistics.WebUI.Shared.UltraLicenseAttribute( "WebSpellCheckerDialog" ) ]
    [ToolboxBitmap(typeof(Bitmap))]
	[TypeConverter(typeof(ExpandableObjectConverter))]
    [ Infragistics.WebUI.Design.IntellisenseTargetNamespaceAttribute("http://schemas.infragistics.example/ASPNET/WebControls/WebSpellChecker")]
    [ Designer("Infragistics.WebUI.WebSpellChecker.Design.WebSpellCheckerDialogDesigner,Infragistics.WebUI.WebSpellChecker.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	public class WebSpellCheckerDialog : Infragistics.WebUI.WebControls.WebPanelBase, 
		INamingContainer,
        IUltraLicensedComponent,
        IProvideStyleSheet,
        IProvideAppStyling,
        IProvideImageDirectoryResolution
	{
        internal const string JS_RootPath = null;
        internal const string JS_ResourcePath = "Infragistics.WebUI.WebSpellChecker.Js.ig_spellcheckerdialog.js";
        internal const string CSS_FileName = "";        
        internal const string CSS_RootPath = "";
        internal const string JS_FileName = "ig_spellcheckerdialog.js";
        internal const string JS_CommonFileName = "ig_shared.js";

        /// <summary>
        /// Key under which the lazily created BadWordStyle is kept in subObjects; InitializeStyle
        /// also derives the default class name igspell_BadWord from it by dropping "Style".
        /// </summary>
        private const string BadWordStyleId = "BadWordStyle";

        private bool hideUserDictionaryErrors = false;
        private UserDictionary userDictionary = null;
        /// <summary>
        /// Engine that RequestValues configures and GetBadWords runs. The CheckerEngine getter
        /// creates a default SpellChecker on first use unless one has been assigned.
        /// </summary>
        private ICheckerEngine spellChecker = null;
        UltraLicense license;
        private SpellOptions spellOptions = null;
        /// <summary>
        /// Text posted for checking. It stays null until RequestValues stores the form value, and
        /// the Text getter substitutes the literal string NULL in that case.
        /// </summary>
        private string text = null;
        /// <summary>
        /// Misspelled words found by GetBadWords, each carrying its suggestion list; created empty
        /// on first access through BadWords.
        /// </summary>
        private ArrayList badWords = null;
        private String textComponentId = null;
        /// <summary>
        /// Posted user dictionary path. RequestValues resets it to empty when it is missing, lies
        /// outside the site folder, or no dictionary is available. With ShowAddButton set to
        /// NotSet, an empty value hides the Add button.
        /// </summary>
        private String userDictionaryFile = null;
        private ShowButton showAddButton;
        
        /// <summary>
        /// Style sub-objects keyed by property id. The table is created on the first access to a
        /// style property such as BadWordStyle.
        /// </summary>
        private Hashtable subObjects = null;
        
        /// <summary>
        /// When set, this dictionary name takes precedence over a posted Dictionary field and skips
        /// the site-folder check in RequestValues.
        /// </summary>
        private string _overrideDictionary;

        /// <summary>
        /// Created on demand by EnsureRenderer. OnPreRender, Render and GetStyleString all go
        /// through it.
        /// </summary>
        WebSpellCheckerDialogRenderer renderer = null;
        
        private void updateUIText()
        {   
        }

        /// <summary>
        /// Default dialog parts. CreateDefaultStructure nests them inside _wrapperDiv. With a
        /// template, EnsureControlsExist may swap each field for the template control that carries
        /// the same ID.
        /// </summary>
        internal HtmlButton _ignoreAllButton = new HtmlButton();
        internal HtmlButton _ignoreButton = new HtmlButton();


        internal HtmlButton _changeButton = new HtmlButton();
        internal HtmlButton _changeAllButton = new HtmlButton();
        
        internal HtmlButton _finishButton = new HtmlButton();
        
        internal HtmlButton _addButton = new HtmlButton();

        internal HtmlGenericControl _changeToLabel = new HtmlGenericControl("span");
        internal HtmlGenericControl _suggestionsLabel = new HtmlGenericControl("span");
        
        internal HtmlInputText _changeToBox = new HtmlInputText();

        internal HtmlSelect _suggestionsBox = new HtmlSelect();
        
        internal HtmlGenericControl _documentTextPanel = new HtmlGenericControl("div");

        internal HtmlGenericControl _wrapperDiv = new HtmlGenericControl("div");
        
        /// <summary>
        /// IDs that the constructor assigns to the default parts. EnsureControlsExist finds
        /// template controls by these values, so a template control replaces a default only when
        /// its ID matches.
        /// </summary>
        internal String addButtonId = "addButton";
        internal String ignoreButtonId = "ignoreButton";
        internal String ignoreAllButtonId = "ignoreAllButton";
        internal String changeButtonId = "changeButton";
        internal String changeAllButtonId = "changeAllButton";
        internal String finishButtonId = "finishButton";                                        
        internal String changeToLabelId = "changeToLabel";
        internal String suggestionsLabelId = "suggestionsLabel";
        internal String changeToBoxId = "changeToBox";
        internal String documentTextPanelId = "documentTextPanel";
        internal String suggestionsBoxId = "suggestions";
        internal String wrapperId = "wrapper";
        
        private string webSpellCheckerId = "";

        /// <summary>
        /// Messages shown for no errors, a finished check and no suggestions. They start from
        /// localized resources and can be overridden through the matching public properties.
        /// </summary>
        private string _noErrorsText = SR.GetString( "WebSpellCheckerDialog_NoErrors" );
        private string _finishedText = SR.GetString( "WebSpellCheckerDialog_SpellCheckComplete" );
        private string _noSuggestionsText = SR.GetString( "WebSpellCheckerDialog_NoSuggestions" );


		/// <summary>
		///	Initializes a new <see cref="WebSpellCheckerDialog"/> object.
		/// </summary>
		public WebSpellCheckerDialog() 
		{
            // Button and label captions come from localized resources, so the visible wording
            // depends on the current UI culture.
            _changeToLabel.InnerHtml = SR.GetString("WebSpellCheckerDialog_ChangeToLabel");
            _suggestionsLabel.InnerHtml = SR.GetString("WebSpellCheckerDialog_SuggestionsLabel");
            _addButton.InnerHtml = SR.GetString("WebSpellCheckerDialog_AddButton");
            _ignoreButton.InnerHtml = SR.GetString("WebSpellCheckerDialog_IgnoreButton");
            _ignoreAllButton.InnerHtml = SR.GetString("WebSpellCheckerDialog_IgnoreAllButton");
            _changeButton.InnerHtml = SR.GetString("WebSpellCheckerDialog_ChangeButton");
            _changeAllButton.InnerHtml = SR.GetString("WebSpellCheckerDialog_ChangeAllButton");          
            _finishButton.InnerHtml = SR.GetString("WebSpellCheckerDialog_FinishButton");
            // The suggestions box is a single-selection list that shows six rows at once.
            _suggestionsBox.Multiple = false;
            _suggestionsBox.Size = 6;            

            // IDs are assigned before any template lookup so that FindControl in
            // EnsureControlsExist can match template controls against the same names.
            _addButton.ID = addButtonId;
            _ignoreButton.ID = ignoreButtonId;
            _ignoreAllButton.ID = ignoreAllButtonId;
            _changeButton.ID = changeButtonId;
            _changeAllButton.ID = changeAllButtonId;
            _finishButton.ID = finishButtonId;                                        
            _changeToLabel.ID = changeToLabelId;
            _suggestionsLabel.ID = suggestionsLabelId;
            _changeToBox.ID = changeToBoxId;
            _documentTextPanel.ID = documentTextPanelId;
            _suggestionsBox.ID = suggestionsBoxId;
            _wrapperDiv.ID = wrapperId;
            
            // Default dialog size of 360 by 400 pixels; page markup can still override it.
            this.Width = Unit.Pixel(360);
            this.Height = Unit.Pixel(400);

			// get the license information for the control.
            license = LicenseManager.Validate(typeof(WebSpellCheckerDialog), this) as UltraLicense;
		}


        #region IUltraLicensedComponent Members

        Infragistics.WebUI.Shared.UltraLicense IUltraLicensedComponent.License
        {
            get { return this.license; }
        }

        #endregion

        internal SpellOptions SpellOptions
        {
            get
            {
                // Created lazily, so RequestValues can write posted options into it without any
                // earlier setup.
                if (spellOptions == null)
                    spellOptions = new SpellOptions();

                return spellOptions;
            }
        }
        
        internal string Text
        {
            get
            {
                // If RequestValues never stored a value, the literal string NULL becomes the text
                // and is what gets checked.
                if (text == null)
                    text = "NULL";
                // When AllowXML is set, HTML entities are converted on every read and the
                // converted text is written back into the field.
                if (this.SpellOptions.AllowXML)
                    text = SpellChecker.convertHtmlEntities(text);

                return text;
            }
            set
            {
                text = value;
            }
        }

        internal ArrayList BadWords
        {
            get
            {
                // The list is created on first read, so GetBadWords can add to it without a null
                // check.
                if (badWords == null)
                    badWords = new ArrayList();
                
                return badWords;
            }
            set
            {
                badWords = value;
            }
        }

        internal String WebSpellCheckerId
        {
            get
            {
                return webSpellCheckerId;
            }
            set
            {
                webSpellCheckerId = value;
            }
        }

        internal String TextComponentId
        {
            get
            {
                return this.textComponentId;
            }
            set
            {
                this.textComponentId = value;
            }
        }

        internal Infragistics.WebUI.WebSpellChecker.UserDictionary UserDictionary
        {
            get
            {
                return userDictionary;
            }
            set
            {                
                userDictionary = value;               
            }
        }

        internal String UserDictionaryFile
        {
            get
            {
                return userDictionaryFile;
            }
            set
            {
                this.userDictionaryFile = value;
            }
        }

        /// <summary>
        /// Gets or sets the directory of the JavaScript files.
        /// </summary>
        [DefaultValue( null)]
        [ LocalizedDescription("LD_WebSpellChecker_P_JavaScriptFileDirectory") ]
        [ LocalizedCategory("LC_DirectoriesAndFiles") ]
        public string JavaScriptDirectory
        {
            get	
            {
                object val = ViewState["js"];
                // Returns null when the value was never set; RegisterClientScript then passes
                // empty script paths.
                if (val == null) return null; 
                return (string)val;
            }
            set
            {
                ViewState["js"] = value;
            }
        }
		/// <summary>
		/// Gets or sets a <see cref="ICheckerEngine"/> instance for spell checker to work with.
		/// </summary>
		[ LocalizedCategory("LC_Behavior")]
		[ LocalizedDescription("LD_WebSpellCheckerDialog_P_CheckerEngine")]
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal ICheckerEngine CheckerEngine
		{
			get
			{
				// The default engine is created on first access. RequestValues is normally the
				// first caller and pushes the posted options into it.
				if (spellChecker == null)
				{
					// try to create the default engine
					spellChecker = new Infragistics.WebUI.WebSpellChecker.SpellChecker();    
				}

				return spellChecker;
			}
			set
			{
				spellChecker = value;
			}
		}


        [DefaultValue("No Spelling Errors In Text.")]
        [ LocalizedCategory("LC_Appearance_Text")]
        [ LocalizedDescription("LD_WebSpellCheckerDialog_P_NoErrorsText")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [NotifyParentProperty(true)]
        [PersistenceModeAttribute(PersistenceMode.Attribute)]
        public string NoErrorsText
        {
            get
            {
                return this._noErrorsText;
            }
            set
            {
                this._noErrorsText = value;
            }
        }


		[DefaultValue("The Spelling Check Is Complete.")]
		[ LocalizedCategory("LC_Appearance_Text")]
		[ LocalizedDescription("LD_WebSpellCheckerDialog_P_FinishedText")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [NotifyParentProperty(true)]
        [PersistenceModeAttribute(PersistenceMode.Attribute)]
        public string FinishedText
		{
			get
			{
				return this._finishedText;
			}
			set
			{
				this._finishedText = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the text (to display nothing set '') to be displayed if no spelling suggestions could be found.
		/// </summary>
        [DefaultValue("No Suggestions.")]
		[ LocalizedCategory("LC_Appearance_Text")]
		[ LocalizedDescription("LD_WebSpellCheckerDialog_P_NoSuggestionsText")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [NotifyParentProperty(true)]
        [PersistenceModeAttribute(PersistenceMode.Attribute)]
		public string NoSuggestionsText
		{
			get
			{
				return this._noSuggestionsText;
			}
			set
			{
				this._noSuggestionsText = value;
			}
		}


		/// <summary>
		/// Gets or sets the display mode for the Add Button.
		/// </summary>
        [DefaultValue(ShowButton.NotSet )]
		[ LocalizedCategory("LC_Appearance")]
		[ LocalizedDescription("LD_WebSpellCheckerDialog_P_ShowAddButton")]
		public ShowButton ShowAddButton
		{
			get
			{
				return this.showAddButton;
			}
			set
			{
				this.showAddButton = value;
			}
		}
        /// <summary>
        /// Gets the style applied to the misspelled words.
        /// </summary>
        /// 
        [ LocalizedCategory("LC_Appearance")]
        [ LocalizedDescription("LD_WebSpellCheckerDialog_P_BadWordStyle")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        public Style BadWordStyle
        {
            get
            {
                if (this.subObjects == null)
                    this.subObjects = new Hashtable();

                // Look up the style by its key, and create and register it only the first time it
                // is requested.
                Style style = (Style)subObjects[BadWordStyleId];
                if (style == null)
                {
                    style = new Style();
                    // Sets the default class name and the designer owner before the style is
                    // stored.
                    this.InitializeStyle(BadWordStyleId, style);

                    this.subObjects[BadWordStyleId] = style;
                    // A style created after view-state tracking has begun starts tracking at once,
                    // so changes made to it during this request are saved.
                    if (this.IsTrackingViewState)
                        ((IStateManager)style).TrackViewState();
                }

                return style;
            }
        }
        /// <summary>
        /// Resets the Style - the designer calls this method as a result of the Reset verb being clicked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBadWordStyle()
        {
            // Only a style that has already been created is reset; if BadWordStyle was never read,
            // there is nothing to reset.
            Style style = this.subObjects == null ? null : this.subObjects[BadWordStyleId] as Style;
            if (style != null)
            {
                style.Reset();
                this.UpdateDesigner(BadWordStyleId);
            }
        }

        /// <summary>
        /// Determines if the BadWordStyle property should be persisted in the HTML source.  This 
        /// method is only used from the designer.
        /// </summary>
        /// <returns>True if the BadWordStyle property should be persisted in the HTML source.  False if
        /// it should not.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBadWordStyle()
        {
            Style test = this.subObjects == null ? null : (Style)this.subObjects[BadWordStyleId];
            
            // A style that was never created has nothing to persist. An existing style is
            // persisted only when Style.HasData reports values on it.
            if (test == null) 
                return false;
            
            return Style.HasData(test);
        }
            
        /// <summary>
		/// Gets or sets the text of the Overide Dictionary.
		/// </summary>
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
		[LocalizedCategory("LC_Appearance_Text")]
		[LocalizedDescription("LD_WebSpellCheckerDialog_P_OverrideDictionary")]
		public string OverrideDictionary
		{
			get
			{
				return _overrideDictionary;
			}

			set
			{                
                _overrideDictionary = value;                
			}
		}

		/// <summary>
		/// This property is safeguarded from the designer and intellisense.
		/// </summary>
		[Browsable(false) ]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string AccessKey
		{
			get
			{
				return base.AccessKey;
			}
			set
			{
				base.AccessKey = value;
			}
		}


		/// <summary>
		/// This property is safeguarded from the designer and intellisense.
		/// </summary>
		[ Browsable( false ) ]
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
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


		/// <summary>
		/// This property is safeguarded from the designer and intellisense.
		/// </summary>
		[ Browsable( false ) ]
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public override short TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}


		/// <summary>
		/// This property is safeguarded from the designer and intellisense.
		/// </summary>
		[ Browsable( false ) ]
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}


		/// <summary>
		/// This property is safeguarded from the designer and intellisense.
		/// </summary>
		[ Browsable( false ) ]
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public override Infragistics.WebUI.WebControls.BrowserTarget BrowserTarget
		{
			get
			{
				return base.BrowserTarget;
			}
			set
			{
				base.BrowserTarget = value;
			}
		}


		/// <summary>
		/// This property is safeguarded from the designer and intellisense.
		/// </summary>
		[ Browsable( false ) ]
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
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
		/// Method to create the rendering engine instance.
		/// </summary>
		protected void EnsureRenderer()
		{
            // Creates the renderer once per control instance; later calls reuse it.
            if (renderer == null)
            {
                renderer = new WebSpellCheckerDialogRenderer(this);
            }
		}


		/// <summary>
		/// Handler for the <see cref="Control.PreRender"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(System.EventArgs e)
		{
            this.WebAgent.HandleAppStylingPreRender();

			base.OnPreRender(e);            
			
			// Style sheet and script registration need a Page; without one only the renderer is
			// created.
			if (this.Page != null)
			{
                this.RegisterStyleSheet();

                this.WebAgent.HandleAppStylingPreRender();

                this.RegisterClientScript();
			}

			EnsureRenderer();
		}

		internal string RegisterStyleSheet()
		{
            // With neither property set this yields "/", a one-character string that the check
            // further down treats as unset. For example, directory "css" and file "dlg.css" give
            // "css/dlg.css".
            string currentCSSClass = this.StyleSheetDirectory + "/" + this.StyleSheetFileName;
                // add app styling url
            if ( this.WebAgent.EnableAppStylingResolved )
            {
                string styleSetName = this.WebAgent.StyleSetNameResolved;

                // A blank style set name falls back to the style set named Default.
                if (string.IsNullOrEmpty(styleSetName))
                    styleSetName = "Default";

                currentCSSClass = this.WebAgent.StyleSetPathResolved + "/" + styleSetName + "/" +
                     Infragistics.WebUI.Shared.AppStyling.StyleInfoCatalog.GetAppStyleInfo(Infragistics.WebUI.Shared.AppStyling.StyleInfoNames.WebSpellChecker).CssFileName;

                // When StyleSetPath is set explicitly, the path is cleared here, which sends the
                // code down the embedded fallback below.
                if (StyleSetPath != null && StyleSetPath.Length > 0)
                    currentCSSClass = "";
            }
            // A one-character value can only be the lone "/" joining two empty parts.
            if ( currentCSSClass != null &&  currentCSSClass.Length == 1 ) // neither directory nor file name is set
            {
                currentCSSClass = "";
            }

            // fall back to the embedded style sheet
            bool embedded = false;
            // With no usable path, the URL of the style sheet embedded in the assembly is used,
            // and the embedded flag selects the inline style block further down.
            if ( ( currentCSSClass == null ) || ( currentCSSClass.Length == 0 ) )
            {
                embedded = true;
                currentCSSClass = Util.ClientScript.GetWebResourceUrl(this.Page, this.GetType(), "Infragistics.WebUI.WebSpellChecker.ResCss.ig_spellcheckerdialog.css");

            }

            Page page = this.Page;

            if ( currentCSSClass != null && currentCSSClass.Length > 0 )
            {
/*
* Cut out the total .css file name (i.e. "ig_WebSpellCheckerDialog.css")
* */
                string[] tokens = currentCSSClass.Split('/');
                if ( tokens.Length == 0 )
                {
                    tokens = currentCSSClass.Split('\\');
                }
                // The last "/" segment is taken as the file name. For example, "styles/ig_dlg.css"
                // splits into "styles" and "ig_dlg.css".
                string cssFileName = tokens[ tokens.Length - 1 ];
                string pathName = currentCSSClass;


/*
 * Cut out the path name from the .css file name
 * */
                if ( cssFileName != null && cssFileName.Length > 0 )
                {
                    // Every occurrence of the file name is removed, leaving the folder part:
                    // "styles/ig_dlg.css" becomes "styles/".
                    pathName = currentCSSClass.Replace( cssFileName, "" );
                }

                // Only the folder is resolved for the control, and the file name is appended back
                // unchanged.
                currentCSSClass = Util.ClientScript.ResolveCSSDirectory( pathName, this ) + cssFileName;

            }

            if ( currentCSSClass != null &&  currentCSSClass.Length > 0 )
            {
                // The embedded sheet is written inline as a style element. Its image placeholders
                // must first be swapped for web resource URLs, because a style block cannot use
                // URLs relative to the resource.
                if (embedded)
                {
                    // Get the embedded style sheet writing a <style> 
                    // element directly out to make deprecated embedded
                    // CSS file work with external CSS files.
                    System.IO.Stream resourceStream = this.GetType().Assembly.GetManifestResourceStream("Infragistics.WebUI.WebSpellChecker.ResCss.ig_spellcheckerdialog.css");
                    System.IO.StreamReader resourceStreamReader = new System.IO.StreamReader(resourceStream);
                    string styleSheet = resourceStreamReader.ReadToEnd();
                    resourceStreamReader.Close();
                    // Each placeholder token in the embedded CSS is replaced with the URL of a
                    // background image embedded in the assembly.
                    styleSheet = styleSheet.Replace( "WRAPPER_CSS_URL", Util.ClientScript.GetWebResourceUrl(this.Page, this.GetType(), "Infragistics.WebUI.WebSpellChecker.Images.page_bg.jpg") );
                    styleSheet = styleSheet.Replace( "BUTTON_CSS_URL", Util.ClientScript.GetWebResourceUrl(this.Page, this.GetType(), "Infragistics.WebUI.WebSpellChecker.Images.button_bg.jpg") );
                    styleSheet = styleSheet.Replace( "BUTTON_HOVER_CSS_URL", Util.ClientScript.GetWebResourceUrl(this.Page, this.GetType(), "Infragistics.WebUI.WebSpellChecker.Images.button_hover.jpg") );
                    page.RegisterClientScriptBlock( "WebSpellCheckerDialog_CSS_LINK", "<style type='text/css'>" + styleSheet + "</style>" );
                }
                else if (!this.WebAgent.EnableAppStylingResolved)
                {
                    currentCSSClass = string.Format( "<link href=\"{0}\" type=\"text/css\" rel=\"stylesheet\" />", currentCSSClass );
                    // register CSS file 
                    string key = string.Format(CultureInfo.InvariantCulture, "{0}_css", typeof(WebSpellCheckerDialog).Name);
                    // The key is built from the type name, so several dialogs on one page register
                    // the link only once.
                    page.ClientScript.RegisterClientScriptBlock(typeof(WebSpellCheckerDialog), key, currentCSSClass, false);
                }
            }

            // Returns the resolved URL for the embedded case, the link markup when a link was
            // registered, or the app-styling path otherwise.
            return currentCSSClass;
		}


        internal string RegisterClientScript()
        {
            string jsFullName = "";

                jsFullName = JS_ResourcePath;

            StringBuilder buff = new StringBuilder();

            // Ensure that the common script has been registered for client side dependencies.
            buff.Append("<script src='");

            string jsCommonDir = "";
            // The directory is joined to the file name with no separator, so it must end with "/".
            // For example, "js/" gives "js/ig_shared.js".
            if (this.JavaScriptDirectory != null && this.JavaScriptDirectory.Length > 0)
                jsCommonDir = this.JavaScriptDirectory + JS_CommonFileName ;

            // The shared script is registered before the dialog script, which depends on it.
            buff.Append(Util.ClientScript.RegisterCommonScriptResource(
                this, this.Page, jsCommonDir ));

            buff.Append("' type='text/javascript'></script> <script src='");

            string jsDir = "";
            if (this.JavaScriptDirectory != null && this.JavaScriptDirectory.Length > 0)
                jsDir = this.JavaScriptDirectory + JS_FileName;
            // The empty directory argument together with the resource path lets the include
            // resolve to the embedded script when no directory is set.
            buff.Append(Util.ClientScript.ResolveAndRegisterClientScriptInclude(
                "", jsFullName, 
                jsDir, 
                JS_FileName, this, this.GetType().Name, typeof(WebSpellCheckerDialog)));
            buff.Append("' type='text/javascript'></script>");

            // Returns the markup of both script tags; OnPreRender discards this value, and
            // registration happens inside the Util.ClientScript calls.
            return buff.ToString();
        }

        /// <summary>
        /// Writes the control markup to the given output stream.
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // Runs CreateChildControls if it has not run yet. That call executes RequestValues,
            // which must come before GetBadWords because it stores the text and configures the
            // engine.
            this.EnsureChildControls();

            if (!this.IsDesignMode)
            {
                this.EnsureRenderer();
                // The check runs at render time, after all form values have been applied, and
                // fills BadWords for the renderer.
                this.GetBadWords();                

            	writer = this.WebAgent.HandleInitRender( writer );

                this.WebAgent.HandleAppStylingRender(writer);

                // Inside this branch IsDesignMode is false, so the condition always holds and any
                // missing parts are added.
                if (this.Template != null || !this.IsDesignMode)
                {
                    EnsureControlsExist();
                }                
                
                // Writes the child control markup first; the client creation script is written
                // after it.
                base.Render(writer);
                
				this.WebAgent.HandlePostRender();
                // Writes the script that creates the client-side dialog object after the markup it
                // refers to.
                writer.Write(this.renderer.RenderControlCreateString("WebSpellCheckerDialog"));
            }
            else
            {
                // At design time the parts are checked only when a template is set; the default
                // structure from CreateChildControls is rendered as is.
                if (this.Template != null || !this.IsDesignMode)
                {
                    EnsureControlsExist();
                }   
				
                base.Render(writer);
            }
            
        }

        private void EnsureClassNames()
        {
            // With app styling, each part gets a shared role class plus a class specific to that
            // part from WebAgent. Otherwise fixed igspell_ class names are used, for example
            // "igspell_button igspell_addButton".
            if (this.WebAgent.EnableAppStylingResolved)
            {
                _wrapperDiv.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Area));

                _addButton.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Button) + " " + this.WebAgent.GetStyleClassString(StyleLocation.Add));
                _changeButton.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Button) + " " + this.WebAgent.GetStyleClassString(StyleLocation.Change));
                _changeAllButton.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Button) + " " + this.WebAgent.GetStyleClassString(StyleLocation.ChangeAll));
                _ignoreButton.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Button) + " " + this.WebAgent.GetStyleClassString(StyleLocation.Ignore));
                _ignoreAllButton.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Button) + " " + this.WebAgent.GetStyleClassString(StyleLocation.IgnoreAll));
                _finishButton.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Button) + " " + this.WebAgent.GetStyleClassString(StyleLocation.Finish));

                _suggestionsBox.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.List));

                _suggestionsLabel.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Form) + " " + this.WebAgent.GetStyleClassString(StyleLocation.Suggestions));
                _changeToLabel.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Form) + " " + this.WebAgent.GetStyleClassString(StyleLocation.ChangeTo));

                _changeToBox.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Input));

                _documentTextPanel.Attributes.Add("class", this.WebAgent.GetStyleClassString(StyleLocation.Content));
            }
            else
            {
                _wrapperDiv.Attributes.Add("class", "igspell_Wrapper");

                _addButton.Attributes.Add("class", "igspell_button igspell_addButton");
                _changeButton.Attributes.Add("class", "igspell_button igspell_changeButton");
                _changeAllButton.Attributes.Add("class", "igspell_button igspell_changeAllButton");
                _ignoreButton.Attributes.Add("class", "igspell_button igspell_ignoreButton");
                _ignoreAllButton.Attributes.Add("class", "igspell_button igspell_ignoreAllButton");
                _finishButton.Attributes.Add("class", "igspell_button igspell_finishButton");

                _suggestionsBox.Attributes.Add("class", "igspell_suggestions");

                _suggestionsLabel.Attributes.Add("class", "igspell_label igspell_suggestionsLabel");
                _changeToLabel.Attributes.Add("class", "igspell_label igspell_changeToLabel");

                _changeToBox.Attributes.Add("class", "igspell_changeToBox");

                _documentTextPanel.Attributes.Add("class", "igspell_documentTextPanel");
            }
        }

        /// <summary>
        /// Builds the default structure for the spell checker dialog.
        /// </summary>
        private void CreateDefaultStructure()
        {
            // Children are added in this order, which sets their order in the markup: text panel,
            // change-to label and box, suggestions list and label, then the buttons.
            _wrapperDiv.Controls.Add(_documentTextPanel);
            _wrapperDiv.Controls.Add(_changeToLabel);
            _wrapperDiv.Controls.Add(_changeToBox);
            _wrapperDiv.Controls.Add(_suggestionsBox);
            _wrapperDiv.Controls.Add(_suggestionsLabel);
            _wrapperDiv.Controls.Add(_ignoreButton);
            _wrapperDiv.Controls.Add(_ignoreAllButton);
            _wrapperDiv.Controls.Add(_addButton);
			// Decides whether the Add button is shown or hidden. This depends on
			// userDictionaryFile, which RequestValues has already set by this point.
			ResolveShowAddButton(_addButton);
            _wrapperDiv.Controls.Add(_changeButton);
            _wrapperDiv.Controls.Add(_changeAllButton);
            _wrapperDiv.Controls.Add(_finishButton);
            
            // The wrapper holds every part, so only it is added directly to the control.
            this.Controls.Add(_wrapperDiv);
            
            // Class names are applied once the parts are in place.
            EnsureClassNames();
        }

        private void EnsureControlsExist()
        {
            // The first call styles the default instances. The second call at the end applies
            // classes to any template controls swapped in between.
            EnsureClassNames();

            Control c = null;
            // The wrapper is looked up under its own ID, then under "Div1". When neither exists,
            // the default wrapper is added even though its children may live elsewhere.
            if ((c = this.FindControl(wrapperId)) == null)
            {
                if ((c = this.FindControl("Div1")) == null)
                    this.Controls.Add(_wrapperDiv);
                else
                    _wrapperDiv = (HtmlGenericControl)c;
            }
            else
                _wrapperDiv = (HtmlGenericControl)c;

            // For each required part, a template control with the matching ID replaces the default
            // field; otherwise the default is added directly under this control.
            if ((c = this.FindControl(changeAllButtonId)) == null)
                this.Controls.Add(_changeAllButton);
            else
                _changeAllButton = (HtmlButton)c;

            if ((c = this.FindControl(changeButtonId)) == null)
                this.Controls.Add(_changeButton);
            else
                _changeButton = (HtmlButton)c;

            if ((c = this.FindControl(changeToBoxId)) == null)
                this.Controls.Add(_changeToBox);
            else
                _changeToBox = (HtmlInputText)c;

            if ((c = this.FindControl(documentTextPanelId)) == null)
                this.Controls.Add(_documentTextPanel);
            else
                _documentTextPanel = (HtmlGenericControl)c;

            if ((c = this.FindControl(ignoreButtonId)) == null)
                this.Controls.Add(_ignoreButton);
            else
                _ignoreButton = (HtmlButton)c;

            if ((c = this.FindControl(ignoreAllButtonId)) == null)
                this.Controls.Add(_ignoreAllButton);
            else
                _ignoreAllButton = (HtmlButton)c;

            if ((c = this.FindControl(suggestionsBoxId)) == null)
                this.Controls.Add(_suggestionsBox);
            else
                _suggestionsBox = (HtmlSelect)c;

            if ((c = this.FindControl(finishButtonId)) == null)
                this.Controls.Add(_finishButton);
            else
                _finishButton = (HtmlButton)c;

            // The labels are only adopted from a template and are never added when missing.
            if ((c = this.FindControl(changeToLabelId)) != null)
                _changeToLabel = (HtmlGenericControl)c;

            if ((c = this.FindControl(suggestionsLabelId)) != null)
                _suggestionsLabel = (HtmlGenericControl)c;

            // A template Add button only gets its visibility set. The default Add button is added
            // only when ResolveShowAddButton returns true.
            if ((c = this.FindControl(addButtonId)) != null)
                ResolveShowAddButton((HtmlButton)c);
            else if (ResolveShowAddButton())
                this.Controls.Add(_addButton);

            EnsureClassNames();
        }

		internal void ResolveShowAddButton(HtmlButton c)
		{
			// The field is repointed at the given button so later styling and rendering use the
			// same instance.
			_addButton = c;
			
			if (!ResolveShowAddButton())
			{
				// Hidden keeps the button's layout space through visibility, while None removes it
				// from layout through display.
				if (this.ShowAddButton == ShowButton.Hidden)
					c.Style.Add("visibility", "hidden");
				else if (this.ShowAddButton == ShowButton.None)
					c.Style.Add("display", "none");
				else // NotSet
				{
					
					// NotSet that resolved to hidden sets both rules, so the button neither shows
					// nor takes space.
					c.Style.Add("display", "none");
					c.Style.Add("visibility", "hidden");
				}
			}
			else
			{                
				// Resetting both properties to empty clears any earlier hide rule, so the button
				// is displayed.
				c.Style.Add("visibility", "");
				c.Style.Add("display", "");
			}
		}

		internal bool ResolveShowAddButton()
		{
			// Explicit None or Hidden always hides the button and Visible always shows it. NotSet
			// shows it only in design mode or when a user dictionary file survived RequestValues,
			// for example a posted path inside the site folder.
			if (this.ShowAddButton == ShowButton.None || this.ShowAddButton == ShowButton.Hidden)
				return false;

			if (this.ShowAddButton == ShowButton.Visible)
				return true;
		
			if ( this.IsDesignMode || ( this.userDictionaryFile != null && this.userDictionaryFile.Length > 0 ) )
				return true;

			return false;
		}

        /// <summary>
        /// Overridden. Ensures that the control's child controls are created.
        /// </summary>
        protected override void CreateChildControls()
        {

            // Posted values are read only at run time; at design time there is no request to read.
            if (!this.IsDesignMode) 
            {
                this.RequestValues();
            }

			if (this.Template == null)
			{
                // Without a template, any existing children are cleared first, so the default
                // structure is never added twice.
                if (this.Controls.Count > 0)
                    this.Controls.Clear();

                this.CreateDefaultStructure();
            }
			else
			{
				// With a template, any parts the template lacks are filled in with the defaults.
				this.EnsureControlsExist();
			}

			base.CreateChildControls();
        }

        /// <summary>
        /// Retrieves request values.
        /// </summary>
        private void RequestValues()
        {

            // The name is matched ignoring case; a value that names no member makes Enum.Parse
            // throw.
            if (Page.Request.Form.Get("SuggestionsMethod") != null)
                SpellOptions.SuggestionsMethod = (SuggestionsMethod)System.Enum.Parse(typeof(SuggestionsMethod), Page.Request.Form.Get("SuggestionsMethod"), true); // true to ignore case.
            // Despite the indentation, each engine assignment in this method runs whether or not
            // its form field was posted, pushing the current SpellOptions value, which may be the
            // default.
            CheckerEngine.SetSuggestionsMethod(SpellOptions.SuggestionsMethod);
            // A flag becomes true only when the posted value is "true" in any letter case. Any
            // other posted value sets it to false.
            if (Page.Request.Form.Get("AllowCapitalizedWords") != null)
                SpellOptions.PerformanceOptions.AllowCapitalizedWords = Page.Request.Form.Get("AllowCapitalizedWords").ToLower().Equals("true");
                    CheckerEngine.SetAllowCapitalizedWords(SpellOptions.PerformanceOptions.AllowCapitalizedWords);
            if (Page.Request.Form.Get("AllowXML") != null)        
                SpellOptions.AllowXML = Page.Request.Form.Get("AllowXML").ToLower().Equals("true");
                    CheckerEngine.AllowXML = SpellOptions.AllowXML;
            if (Page.Request.Form.Get("CheckHyphenatedText") != null)        
                SpellOptions.CheckHyphenatedText = Page.Request.Form.Get("CheckHyphenatedText").ToLower().Equals("true");
                    CheckerEngine.CheckHyphenatedText = SpellOptions.CheckHyphenatedText;
            // An empty value is ignored. Unlike SuggestionsMethod, this parse is case-sensitive
            // and throws on an unknown name.
            if (Page.Request.Form.Get("LanguageParser") != null && !Page.Request.Form.Get("LanguageParser").Equals(""))
                SpellOptions.LanguageParser = (LanguageType)System.Enum.Parse(LanguageType.English.GetType(), Page.Request.Form.Get("LanguageParser"));
                    CheckerEngine.LanguageParser = SpellOptions.LanguageParser;
            // A non-numeric value makes Int32.Parse throw. A range of 0 or 1 is stored but never
            // passed to the engine.
            if (Page.Request.Form.Get("ConsiderationRange") != null)
                SpellOptions.PerformanceOptions.ConsiderationRange = Int32.Parse(Page.Request.Form.Get("ConsiderationRange"));        
            if(SpellOptions.PerformanceOptions.ConsiderationRange > 1)        
                CheckerEngine.SetConsiderationRange(SpellOptions.PerformanceOptions.ConsiderationRange);
            if (Page.Request.Form.Get("SeparateHyphenWords") != null)
                SpellOptions.SeparateHyphenWords = Page.Request.Form.Get("SeparateHyphenWords").ToLower().Equals("true");
                    CheckerEngine.SetSeparateHyphenWords(SpellOptions.SeparateHyphenWords);
            if (Page.Request.Form.Get("SuggestSplitWords") != null)
                SpellOptions.PerformanceOptions.SuggestSplitWords = Page.Request.Form.Get("SuggestSplitWords").ToLower().Equals("true");
                    CheckerEngine.SuggestSplitWords = SpellOptions.PerformanceOptions.SuggestSplitWords;
            if (Page.Request.Form.Get("CheckCompoundWords") != null)
                SpellOptions.PerformanceOptions.CheckCompoundWords = Page.Request.Form.Get("CheckCompoundWords").ToLower().Equals("true");
                    CheckerEngine.CheckCompoundWords = SpellOptions.PerformanceOptions.CheckCompoundWords;
            if (Page.Request.Form.Get("AllowWordsWithDigits") != null)        
                SpellOptions.AllowWordsWithDigits = Page.Request.Form.Get("AllowWordsWithDigits").ToLower().Equals("true");
                    CheckerEngine.AllowWordsWithDigits = SpellOptions.AllowWordsWithDigits;
            if (Page.Request.Form.Get("AllowMixedCase") != null)
                SpellOptions.AllowMixedCase = Page.Request.Form.Get("AllowMixedCase").ToLower().Equals("true");
                    CheckerEngine.AllowMixedCase = SpellOptions.AllowMixedCase;
            if (Page.Request.Form.Get("AllowCaseInsensitiveSuggestions") != null)        
                SpellOptions.AllowCaseInsensitiveSuggestions = Page.Request.Form.Get("AllowCaseInsensitiveSuggestions").ToLower().Equals("true");
                    CheckerEngine.AllowCaseInsensitiveSuggestions = SpellOptions.AllowCaseInsensitiveSuggestions;
            if (Page.Request.Form.Get("IncludeUserDictionaryInSuggestions") != null)        
                SpellOptions.IncludeUserDictionaryInSuggestions = Page.Request.Form.Get("IncludeUserDictionaryInSuggestions").ToLower().Equals("true");
                    CheckerEngine.SetIncludeUserDictionaryInSuggestions(SpellOptions.IncludeUserDictionaryInSuggestions);
            if (Page.Request.Form.Get("SplitWordThreshold") != null)
                SpellOptions.PerformanceOptions.SplitWordThreshold = Int32.Parse(Page.Request.Form.Get("SplitWordThreshold"));
                    CheckerEngine.SplitWordThreshold = SpellOptions.PerformanceOptions.SplitWordThreshold;

        
            // A missing field stores null, which the Text getter on the next line turns into the
            // string NULL.
            Text = Page.Request.Form.Get("textToCheck"); // "textToCheck" is the txtArea's name.
            // The form value is decoded once more here. Replacing %252B with %2B keeps plus signs
            // encoded until GetBadWords turns %2B into "+"; for example, decoded "C%2B%2B" is
            // checked as "C++".
            Text = HttpUtility.UrlDecode(Text, System.Text.Encoding.Default).Trim();
            Text = Text.Replace("%252B", "%2B");
            // Handle User Dictionary

            UserDictionaryFile = Page.Request.Form.Get("UserDictionaryFile");
            // The file is passed to the engine only when it was posted and resolves inside the
            // site folder. In every other case the field is emptied, which also hides the Add
            // button.
            if (UserDictionaryFile == null || !InSiteFolder(UserDictionaryFile))
                userDictionaryFile = "";
            if (!UserDictionaryFile.Equals(""))
            {
                CheckerEngine.SetUserDictionary(UserDictionaryFile);
            }
            // A valid UserDictionary object is handed to the engine after the file, so the engine
            // receives it last.
            if (this.UserDictionary != null && this.UserDictionary.IsValid())
                CheckerEngine.SetUserDictionary(this.UserDictionary);

            // The stored id is replaced only by a non-empty posted value.
            if (Page.Request.Form.Get("WebSpellCheckerId") != null && !Page.Request.Form.Get("WebSpellCheckerId").Equals(""))
            {
                webSpellCheckerId = Page.Request.Form.Get("WebSpellCheckerId");
            }
				
            TextComponentId = Page.Request.Form.Get("TextComponentId");
            // OverrideDictionary wins over the posted Dictionary field. A null result clears the
            // user dictionary file and stops here, leaving the engine's default dictionary in
            // place.
            string dictionary = OverrideDictionary;
            if(dictionary == null || dictionary.Length == 0 )
                dictionary = Page.Request.Form.Get( "Dictionary" );
            if (dictionary == null)
            {
                userDictionaryFile = "";
                return;
            }
            // The override name is trusted as configured. A posted name must pass InSiteFolder
            // before a DictFile is created from it.
            if (!dictionary.Equals("") && (dictionary == OverrideDictionary || InSiteFolder(dictionary)))
            {
                CheckerEngine.DictFile = new DictFile(dictionary);
            }
        }

        /// <summary>
        /// True when a posted dictionary file resolves inside the site's folder, where the
        /// dictionaries look up names that are not rooted.
        /// </summary>
        private static bool InSiteFolder(string fileName)
        {
            // The trailing separator is trimmed and then one is appended, so the prefix test below
            // cannot match a sibling folder such as "site2" for the root "site".
            string root = System.IO.Path.GetFullPath(HttpRuntime.AppDomainAppPath).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            // Backslashes are separators too when the file is opened (MONO_IOMAP).
            string name = fileName.Replace('\\', '/');
            // Rooted names are used as given. Others have any leading "~" and "/" stripped and are
            // joined to the root, so "~/dict/en.dict" becomes root plus "dict/en.dict".
            string path = System.IO.Path.IsPathRooted(name) ? name : System.IO.Path.Combine(root, name.TrimStart('~', '/'));
            // GetFullPath collapses ".." segments before the comparison, so "../web.config"
            // resolves above the root and returns false. The test ignores case.
            return System.IO.Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Checks the text and collects the misspelled words together with their suggestions.
        /// </summary>        
        private void GetBadWords()
        {
            // Converts the %2B kept by RequestValues back into "+" just before checking.
            string txt = this.Text.Replace("%2B", "+");
            CheckerEngine.Check( txt );
            BadWord badWord = null;
            // The engine reports misspelled words one at a time until it returns null. Suggestions
            // are requested right after each word is returned, before the next call.
            while ((  badWord = CheckerEngine.NextBadWord()) != null)
            {
                badWord.Suggestions = CheckerEngine.FindSuggestions();
                this.BadWords.Add(badWord);
            }
        }
        #region App styling related

        /// <summary>
        /// Internal StyleClassHelper instance that performs all the application styling
        /// operations for this control.
        /// </summary>
        protected internal Infragistics.WebUI.Shared.WebAgent WebAgent 
        {
            get
            {
                // Created on first use and bound to this control and the spell-checker style info;
                // all app-styling calls go through this single instance.
                if (this.agent == null)
                {
                    this.agent = new Infragistics.WebUI.Shared.WebAgent(this,
                        Infragistics.WebUI.Shared.AppStyling.StyleInfoNames.WebSpellChecker
                        );
                }

                return this.agent;
            }
        }
        Infragistics.WebUI.Shared.WebAgent agent;

        #region ImageDirectory

        [ LocalizedCategory("LC_DirectoriesAndFiles")]
        [ LocalizedDescription("LD_WebControlBase_ImageDirectory")]
        [ DefaultValue("")]
        public override string ImageDirectory 
        {
            get
            {
                object val = ViewState["ImageDirectory"];
                if (val is string == false) return string.Empty;
                return (string)val;
            }
            set
            {
                // Null and whitespace are normalized, and an empty value removes the key so the
                // getter returns empty.
                if (value == null) value = string.Empty;
                else value = value.Trim();

                if (value.Length == 0)
                {
                    ViewState.Remove("ImageDirectory");
                    return;
                }

                // Backslashes become "/" and a trailing "/" is ensured: " img\\spell " is stored
                // as "img/spell/".
                value = value.Replace('\\', '/');
                if (!value.EndsWith("/"))
                    value += "/";

                ViewState["ImageDirectory"] = value;

            }
        }

        string IProvideImageDirectoryResolution.ImageDirectory { get { return this.ImageDirectory; } }

        string IProvideImageDirectoryResolution.ImageDirectoryResolved
        {
            get
            {
                if (this.WebAgent.EnableAppStylingResolved)
                    return this.WebAgent.ImageDirectoryResolved();

                // Without app styling, an empty ImageDirectory falls back to "/ig_common/images/"
                // before resolution.
                string imageDirectory = this.ImageDirectory;
                if (imageDirectory == null || imageDirectory.Length == 0)
                    imageDirectory = "/ig_common/images/";

                return Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(imageDirectory, this);
            }
        }
        string IProvideImageDirectoryResolution.ResolveImageUrl(string url)
        {
            if (this.WebAgent.EnableAppStylingResolved)
            {
                return this.WebAgent.ResolveImageUrl(url);
            }

            // Null or empty URLs are returned unchanged, which also protects the first-character
            // read below.
            if (url == null || url.Length == 0) 
                return url;

            string imageDirName = url;
            string imageDirectory = ((IProvideImageDirectoryResolution)this).ImageDirectoryResolved;

            // URLs starting with "~" or "." bypass the image directory and go straight to
            // ResolveUrl.
            char c = imageDirName[0];
            if (imageDirectory != null && imageDirectory.Length > 0 && c != '~' && c != '.')
            {
                // An embedded image that matches the URL takes precedence over a file in the image
                // directory.
                string embeddedImage = this.GetEmbeddedImage(url);
                if (embeddedImage != null)
                    return embeddedImage;

                imageDirectory = Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(imageDirectory, this);
                // The URL is normalized to "/" separators with the leading "/" dropped, so
                // "\\icons\\a.gif" becomes "icons/a.gif" after the directory.
                imageDirName = url.Replace( "\\", "/" );
                if (imageDirName[0] == '/')
                    imageDirName = imageDirName.Substring(1);
                return imageDirectory + imageDirName;
            }

            return Infragistics.WebUI.Shared.Util.ClientScript.ResolveUrl(url, this);
        }
        #endregion //ImageDirectory
        
        #region StyleSetName

        [ LocalizedCategory( "LC_AppStyling" ) ]
        [ LocalizedDescription( "LD_StyleSetName" ) ]
        [ Editor("Infragistics.WebUI.Design.StyleSetNameEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public string StyleSetName
        {
            get
            {
                object val = ViewState["StyleName"];
                if (val is string == false) return string.Empty;
                return (string)val;
            }
            set
            {
                // Setting the same name is a no-op. A real change discards the cached parsed
                // styles.
                if (this.StyleSetName == value)
                    return;

                this.parsedStyles = null;
                ViewState["StyleName"] = value;
            }
        }

        /// <summary>
        /// The file name always comes from the style info; assignments are ignored.
        /// </summary>
        string IProvideAppStyling.StyleSheetFileName { get { return this.WebAgent.StyleInfo.CssFileName; } set { /* not implemented */ } }

        ParsedStyleCollection IProvideAppStyling.ParsedStyles { get { return this.parsedStyles; } set { this.parsedStyles = value; } }
        #endregion // StyleSetName

        #region EnableAppStyling
        [ LocalizedDescription( "LD_EnableAppStyling" ) ]
        [ LocalizedCategory( "LC_AppStyling" ) ]
        [ DefaultValue( DefaultableBoolean.NotSet ) ]
        public Infragistics.WebUI.Shared.DefaultableBoolean EnableAppStyling
        {
            get
            {
                object val = ViewState["EnableAppStyling"];

                if (val == null) return DefaultableBoolean.NotSet;
                return (DefaultableBoolean)val;
            }
            set
            {
                ViewState["EnableAppStyling"] = value;
            }
        }

        /// <summary>
        ///  Indicates if the control will use App Styling
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnableAppStylingResolved
        {
            get
            {
                return this.WebAgent.EnableAppStylingResolved;
            }
        }
        #endregion // EnableAppStyling

        #region StyleSetPath

        [ LocalizedDescription( "LD_StyleSetPath" ) ]
        [ LocalizedCategory( "LC_AppStyling" ) ]
        [ DefaultValue( "" ) ]
        public string StyleSetPath
        {
            get
            {
                object val = ViewState["StyleSetPath"];
                if (val is string == false) return string.Empty;
                return (string)val;
            }
            set
            {
                if (this.StyleSetPath == value)
                    return;

                this.parsedStyles = null;
                ViewState["StyleSetPath"] = value;
            }
        }

        /// <summary>
        ///  Specifies the name of the style set that the application theme
        ///  uses when AppStyling is enabled.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StyleSetNameResolved
        {
            get
            {
                return this.WebAgent.StyleSetNameResolved;
            }
        }

        string IProvideAppStyling.StylePrefix { get { return this.WebAgent.StyleInfo.CssPrefix; } set { /* not implemented */ } }

        void IProvideAppStyling.DesignRefresh(bool enableAppStyling, string styleSetName, string styleSetPath)
        {
            this.agent.HandleDesignRefresh(enableAppStyling, styleSetName, styleSetPath);
        }

        string IProvideAppStyling.ResolveImageUrl(string url)
        {
            if (this.WebAgent != null)
                return this.WebAgent.ResolveImageUrl(url);

            return url;
        }

        void IProvideAppStyling.InitializeStyles()
        {
            if (this.WebAgent.EnableAppStylingResolved)
            {
                // BadWordStyle is given the editor role only when app styling is in effect; common
                // style initialization runs in both cases.
                WebAgent.InitializeStyleRole(this.BadWordStyle, StyleProperties.Editor);
            }
            WebAgent.HandleAppStylingInitializeStyles();
        }

        string IProvideAppStyling.StyleSetPathResolved
        {
            get
            {
                return this.WebAgent.StyleSetPathResolved;
            }

        }
        /// <summary>
        /// Called when the control is about to be initialized after being loaded.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            // App styling is set up before base initialization runs.
            this.WebAgent.HandleAppStylingOnInit(this);
            base.OnInit(e);
        }

        /// <summary>
        /// Returns the resolved path of the style sets that the application styling uses.
        /// </summary>
        [ EditorBrowsable( EditorBrowsableState.Never ), Browsable( false ) ]
        public string StyleSetPathResolved 
        { 
            get
            {
                return this.WebAgent.StyleSetPathResolved;
            }
        }

        protected void InitializeStyle(string StylePropertyId, Style styleRef)
        {
            // The class name is "igspell_" plus the property id without "Style"; for example,
            // "BadWordStyle" becomes "igspell_BadWord".
            this.SetInternalDefaultClassName(styleRef, "igspell_" + StylePropertyId.Replace("Style", string.Empty));
            styleRef.SetDesignerOwner(this, StylePropertyId);
        }
        #endregion
        #endregion // App styling related

        internal string GetInternalClass(Style style)
        {
            return this.GetInternalClassName(style);
        }
        internal string GetInternalClassDefault(Style style)
        {
            return this.GetInternalDefaultClassName(style);
        }

        #region CSS File Handling

        #region Styles Strings Parameters

        #region StyleSheetFileName
        [ DefaultValue("")]
        [ LocalizedDescription("LD_WebSpellCheckerDialog_P_StyleSheetFileName") ]
        [ LocalizedCategory("LC_DirectoriesAndFiles")]
        public string StyleSheetFileName
        {
            get
            {
                object val = ViewState["css"];

                if (val == null) return "";
                return (string)val;
            }
            set
            {
                ViewState["css"] = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeStyleSheetFileName()
        {
            // The comparison ignores case, so the value is persisted whenever it is not empty.
            return string.Compare(this.StyleSheetFileName, "", true) != 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetStyleSheetFileName()
        {
            this.StyleSheetFileName = "";

            this.UpdateDesigner("StyleSheetFileName");
        }
        #endregion // StyleSheetFileName        

        #region StyleSheetDirectory
        [ DefaultValue("") ]
        [ LocalizedDescription("LD_WebSpellCheckerDialog_P_StyleSheetFileDirectory") ]
        [ LocalizedCategory("LC_DirectoriesAndFiles")]
        public string StyleSheetDirectory
        {
            get
            {
                object val = ViewState["cssdir"];
                if (val == null) return "";
                return (string)val;
            }
            set
            {
                ViewState["cssdir"] = value;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeStyleSheetDirectory()
        {
            return string.Compare(this.StyleSheetDirectory, "", true) != 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetStyleSheetDirectory()
        {
            this.StyleSheetDirectory = "";

            this.UpdateDesigner("StyleSheetDirectory");
        }
        #endregion // StyleSheetDirectory
        #endregion // Styles Strings Parameters
        
        #region Member Variables

        /// <summary>
        /// CSS parser object.
        /// </summary>
        internal CSSParser cssParserObj;

        #endregion //Member Variables

        #region IProvideStyleSheet Implementation

        #region Member Variables
        private ParsedStyleCollection parsedStyles;
        #endregion //Member Variables

        #region Properties

        /// <summary>
        /// Creates and stores a set of ParsedStyle objects that hold CSS properties
        /// for specific styles in the CSS.
        /// </summary>
        [ EditorBrowsable(EditorBrowsableState.Never) ]
        [Browsable( false )]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ParsedStyleCollection ParsedStyles
        {
            get{ return this.parsedStyles; }
            set
            {
                this.parsedStyles = value;
            }
        }
        #endregion //Properties

        #region Methods

        private void InitializeCssParserObj()
        {
            // The parser is created once and reused by later calls to CheckForCssStyleSheet.
            if (this.cssParserObj == null)
            {
                this.cssParserObj = new CSSParser();
            }
        }

        /// <summary>
        /// Creates and stores a set of ParsedStyle objects that hold CSS properties
        /// for specific styles in the CSS.  If the style sheet can't be parsed
        /// the property defaults are used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CheckForCssStyleSheet()
        {
            this.InitializeCssParserObj();
            
            // Only CannotParseCssException is caught; any other exception from the parser
            // propagates.
            try
            {
                cssParserObj.CheckForCssStyleSheet(this, this.Site, false);
            }
            catch (CSSParser.CannotParseCssException) 
            {
            }
        }

        /// <summary>
        /// Returns the resource name of the embedded style sheet, or null if the
        /// specified css style sheet name is not that resource.
        /// </summary>
        /// <param name="cssStyleSheetName">The style sheet name.</param>
        /// <returns></returns>
        [ EditorBrowsable( EditorBrowsableState.Never ) ]
        protected virtual string GetResourceCss( string cssStyleSheetName )
        {
            // A name of one character or less, or the exact resource name, returns the embedded
            // resource name; for example, "other.css" returns null. The argument must not be null.
            if (cssStyleSheetName.Length > 1 && !"Infragistics.WebUI.WebSpellChecker.ResCss.ig_spellcheckerdialog.css".Equals(cssStyleSheetName))
            {
                return null;
            }
            return "Infragistics.WebUI.WebSpellChecker.ResCss.ig_spellcheckerdialog.css";
        }

        /// <summary>
        /// Returns the resource name of the embedded style sheet, or null if the
        /// specified css style sheet name is not that resource.
        /// </summary>
        /// <param name="cssStyleSheetName">The style sheet name.</param>
        /// <returns></returns>
        [ EditorBrowsable( EditorBrowsableState.Never ) ]
        public string GetResourceCssInternal( string cssStyleSheetName )
        {
            return GetResourceCss( cssStyleSheetName );
        }

        /// <summary>
        /// Gets a string that can be used to apply a ParsedStyle named style
        /// to a DOM object.
        /// </summary>
        /// <param name="style">The style to be parsed to build the style string.</param>
        /// <returns></returns>
        [ EditorBrowsable( EditorBrowsableState.Never ) ]
        public string GetStyleString( Style style )
        {
            // Ensures the renderer exists, so this also works before OnPreRender has run.
            EnsureRenderer();
            return this.renderer.GetStyleString( style );
        }

        #endregion // Methods

        #endregion

        #endregion

		#region Base Class Overrides

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		public override void Dispose()
		{
			// clean up any licensing stuff we have allocated.
			if (license != null)
				((IDisposable)license).Dispose();

			// The reference is cleared so a second Dispose call does not dispose the license
			// again.
			license = null;

			base.Dispose();
		}

		#endregion Base Class Overrides
	}
}
