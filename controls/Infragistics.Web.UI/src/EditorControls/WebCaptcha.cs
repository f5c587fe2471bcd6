namespace Infragistics.Web.UI.EditorControls
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.ComponentModel;
    using System.Web.UI.WebControls;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Imaging;
    using System.Security.Cryptography;
    using System.Security.Permissions;
    using System.IO;
    using Infragistics.Web.UI;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.Design;


    [PersistChildren(false),
    ParseChildren(true),
    Designer("Infragistics.Web.UI.Design.WebCaptchaDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb"),
    ToolboxData("<{0}:WebCaptcha runat=\"server\" Width=\"250px\"></{0}:WebCaptcha>"),
    ValidationProperty("InputValue"),
    UltraLicense("WebCaptcha"),
    LicenseProvider(typeof(UltraLicenseProvider))]
    public class WebCaptcha : ControlMain, IValidator, IPostBackDataHandler, INamingContainer
    {
        public const int DefaultFormSubmissionTimeoutSeconds = 10;

        // The default amount of time which must pass before the Captcha image can be regenerated (10 minutes).
        internal const int DefaultCaptchaImageRegenerationTimeout = 600;

        internal const string RefreshButtonImageUrl = "igc_RefreshButton.gif";
        internal const string RefreshButtonHoverImageUrl = "igc_RefreshButton.gif";
        internal const string RefreshButtonPressedImageUrl = "igc_RefreshButton.gif";
        internal const string RefreshButtonDisabledImageUrl = "igc_RefreshButton.gif";

        internal const string AudioButtonImageUrl = "igc_AudioButton.gif";
        internal const string AudioButtonHoverImageUrl = "igc_AudioButton.gif";
        internal const string AudioButtonPressedImageUrl = "igc_AudioButton.gif";
        internal const string AudioButtonDisabledImageUrl = "igc_AudioButton.gif";


        internal const string DefaultDictionaryPath = "dictionary.txt";
        internal const string DefaultImagesPath = "";
        internal const string DefaultSoundsPath = "";
        internal const string DefaultValidationGroup = "";

        private WebTextEditor _textEditor;
        private System.Web.UI.WebControls.TextBox _textBox;
        private CaptchaImageSettings _imageSettings;
        private SubmitButton _submitButton;
        CaptchaImageButton _refreshButton;
        CaptchaImageButton _audioButton;

        private bool _isValid;
        private object[] _controlState;
        private string _valueKey;
        private Dictionary<string, string> _dictionaryQuestions;

        public WebCaptcha()
            : base()
        {
            _textEditor = new WebTextEditor();
            _textEditor.ReadOnly = false;
            _textEditor.TextMode = TextBoxMode.SingleLine;
            _textEditor.ID = this.ID + "_editor";
            _textEditor.Width = CaptchaImageSettings.DefaultImageWidth;
            _textEditor.NullText = SR.GetString("LS_C_DefaultNullText");




            _textBox = new System.Web.UI.WebControls.TextBox();
            _textBox.Text = String.Empty;
            _textBox.ID = this.ID + "_textbox";
            _textBox.Style.Add(HtmlTextWriterStyle.Display, "none");
            _textBox.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
        }

        /// <summary>
        /// Allows customization of all available client events.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter)),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            LocalizedCategory("LC_Behavior"),
            LocalizedDescription("LD_ClientEvents"),
            PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        public CaptchaClientEvents ClientEvents
        {
            get { return (CaptchaClientEvents)this.GetClientEventsObject(); }
        }

        /// <summary>
        /// Creates an instance of the ClientEvents class.
        /// </summary>
        protected override ClientEventsBase CreateClientEvents()
        {
            return new CaptchaClientEvents(this, this.IsTrackingViewState);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the WebCaptcha will regenerate its captcha image while on an AJAX call back
        /// </summary>
        [LocalizedDescription("LD_C_P_EnableCaptchaImageRegeneration")]
        [DefaultValue(false), LocalizedCategory("LC_Behavior")]
        public bool EnableCaptchaImageRegeneration
        {
            get { return this.RunBot.GetValue("igc_cig", false); }
            set { this.RunBot.SetValue("igc_cig", value); }
        }


        /// <summary>
        /// Gets or sets a value that indicates the amount of seconds which must pass before the captcha image can be regenerated
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_C_P_CaptchaImageRegenerationTimeout")]
        [DefaultValue(DefaultCaptchaImageRegenerationTimeout)]
        public int CaptchaImageRegenerationTimeout
        {
            get { return this.RunBot.GetValue("igc_cigt", DefaultCaptchaImageRegenerationTimeout); }
            set { this.RunBot.SetValue("igc_cigt", value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates location of the dictionary of words that will be used to generate random captcha text.
        /// </summary>
        [DefaultValue(DefaultDictionaryPath)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_C_P_CaptchaDictionaryPath")]
        public string CaptchaDictionaryPath
        {
            get { return this.RunBot.GetValue("igc_cdp", DefaultDictionaryPath); }
            set { this.RunBot.SetValue("igc_cdp", value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates which captcha dictionary mode will be used to generate captcha text 
        /// </summary>
        [LocalizedDescription("LD_C_P_CaptchaDictionaryMode")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(CaptchaDictionaryMode.Off)]
        public CaptchaDictionaryMode CaptchaDictionaryMode
        {
            get { return (CaptchaDictionaryMode)RunBot.GetValue("igc_cdm", (int)CaptchaDictionaryMode.Off); }
            set { RunBot.SetValue("igc_cdm", value); }
        }

        /// <summary>
        /// Gets or sets the values of the dictionary containing the available words
        /// </summary>
        internal List<string> DictionaryWords
        {
            get { return (List<string>)RunBot.GetValue("igc_cdw", (object)null); }
            set { RunBot.SetValue("igc_cdw", value); }
        }

        /// <summary>
        /// Gets or sets a dictionary for keeping questions and answers when CaptchaDictionaryMode.LogicalQuestionAnswer mode is selected
        /// </summary>
        internal Dictionary<string, string> DictionaryQuestions
        {
            // Kept for the request only (read from the file on load), since it holds the answers.
            get { return _dictionaryQuestions; }
            set { _dictionaryQuestions = value; }
        }

        /// <summary>
        /// Gets or sets a cache of all keys
        /// </summary>
        internal string[] AllKeys
        {
            get { return (string[])RunBot.GetValue("igc_cak", (object)null); }
            set { RunBot.SetValue("igc_cak", value); }
        }

        /// <summary>
        /// Gets a value that indicates properties associated with image captcha.
        /// Type: CaptchaImageSettings This is a complex Sub property.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            LocalizedDescription("LD_C_P_CaptchaImageSettings"),
            TypeConverter(typeof(ExpandableObjectConverter)),
            LocalizedCategory("LC_Behavior")]
        public CaptchaImageSettings CaptchaImageSettings
        {

            get
            {
                if (this._imageSettings == null)
                {
                    this._imageSettings = new CaptchaImageSettings();
                }
                return this._imageSettings;
            }
            set { this._imageSettings = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates the expected value of the captcha control.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_C_P_Value")]
        [DefaultValue("")]
        public string Value
        {
            get { return Page.Session[ValueKey] as string ?? String.Empty; }
            set { Page.Session[ValueKey] = value; }
        }

        /// <summary>
        /// The session key of the expected value: the value stays on the server, and only this key
        /// goes to the page's control state.
        /// </summary>
        private string ValueKey
        {
            get
            {
                if (_valueKey == null)
                    _valueKey = "igc_value" + System.Guid.NewGuid().ToString();
                return _valueKey;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the previous value of the captcha.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_PreviousValue")]
        [DefaultValue("")]
        protected string PreviousValue
        {
            get { return Page.Session["igc_prevvalue"] as string; }
            set { Page.Session["igc_prevvalue"] = value; }
        }

        /// <summary>
        /// value of the Challenge
        /// </summary>
        [DefaultValue("")]
        internal string ChallengeValue
        {
            get { return RunBot.GetValue("igc_cvalue", String.Empty); }
            set { RunBot.SetValue("igc_cvalue", value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the protection mode the user will fill
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_C_P_ProtectionMode")]
        [DefaultValue(ProtectionMode.Captcha)]
        public ProtectionMode ProtectionMode
        {
            get { return (ProtectionMode)RunBot.GetValue("igc_pm", (object)ProtectionMode.Captcha); }
            set { RunBot.SetValue("igc_pm", value); }
        }

        /// <summary>
        /// Gets the WebTextEditor used as the editor for the Input area
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter)),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            LocalizedCategory("LC_Behavior"),
            LocalizedDescription("LD_C_P_InputValueEditor"),
            PersistenceMode(PersistenceMode.InnerProperty)]
        public WebTextEditor InputValueEditor
        {
            get { return this._textEditor; }
        }

        /// <summary>
        /// Gets or sets a value that indicates the text entered in the input area
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_C_P_InputValue")]
        [DefaultValue("")]
        public string InputValue
        {
            get
            {
                if (this.CaptchaEditorID != String.Empty)
                {
                    Control findControl = this.Page.FindControl(this.CaptchaEditorID);
                    if (findControl == null)
                    {
                        throw new Exception(SR.GetString("LD_LE_CannotFindControl"));
                    }
                    if (!(findControl is ITextControl))
                    {
                        throw new Exception(SR.GetString("LD_LE_ControlNotITextControl"));
                    }
                    return ((ITextControl)findControl).Text;

                }
                return this.InputValueEditor.Value.ToString();
            }
            set
            {
                if (this.CaptchaEditorID != String.Empty)
                {
                    Control findControl = this.Page.FindControl(this.CaptchaEditorID);
                    if (findControl == null)
                    {
                        throw new Exception(SR.GetString("LD_LE_CannotFindControl"));
                    }
                    if (!(findControl is ITextControl))
                    {
                        throw new Exception(SR.GetString("LD_LE_ControlNotITextControl"));
                    }
                    ((ITextControl)findControl).Text = value;

                }
                else
                {
                    this.InputValueEditor.Value = value;
                }
                
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the ID of a external TextBox / WebTextEditor to be used for input in the captcha process
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_C_P_CaptchaEditorID")]
        [DefaultValue("")]
        public string CaptchaEditorID
        {
            get { return RunBot.GetValue("igc_cei", String.Empty); }
            set { RunBot.SetValue("igc_cei", value); }
        }

        /// <summary>
        /// Invisible textbox used when the protection mode is to use invisible input field
        /// </summary>
        internal System.Web.UI.WebControls.TextBox InvisibleTextBox
        {
            get { return this._textBox; }
        }

        /// <summary>
        /// Gets or sets a value that indicates the text entered in the input area
        /// </summary>
        [DefaultValue("")]
        internal string InvisibleTextBoxValue
        {
            get { return this.InvisibleTextBox.Text; }
            set { this.InvisibleTextBox.Text = value; }
        }

        [DefaultValue(0)]
        internal int CurrentFormSubmissionTimeoutSeconds
        {
            get { return RunBot.GetValue(1, 0); }
            set { RunBot.SetValue(1, value); }
        }

        /// <summary>
        /// A Guid used as a key to store form submission timeout start time.
        /// </summary>
        [DefaultValue("")]
        internal string FormSubmissionTimeoutGuid
        {
            get { return RunBot.GetValue("igc_fstg", String.Empty); }
            set { RunBot.SetValue("igc_fstg", value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the show period in seconds (from page load) in which the Captcha form can be submitted when Protection Mode is set to FormSubmittionTimeout
        /// </summary>
        [LocalizedDescription("LD_C_P_FormSubmissionTimeoutSeconds")]
        [DefaultValue(WebCaptcha.DefaultFormSubmissionTimeoutSeconds)]
        public int FormSubmissionTimeoutSeconds
        {

            get { return RunBot.GetValue("igc_fsts", WebCaptcha.DefaultFormSubmissionTimeoutSeconds); }
            set { RunBot.SetValue("igc_fsts", value); }

        }

        /// <summary>
        /// Gets or sets a value that indicates the path where the sound files will be searched
        /// </summary>
        [LocalizedDescription("LD_C_P_CaptchaSoundsPath")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue("")]
        public string CaptchaSoundsPath
        {
            get { return RunBot.GetValue("igc_csp", ""); }
            set { RunBot.SetValue("igc_csp", value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the path where the images for CatpchaMode.Image the image files will be searched.
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_C_P_CaptchaImagesPath")]
        public string CaptchaImagesPath
        {
            get { return RunBot.GetValue("igc_cip", ""); }
            set { RunBot.SetValue("igc_cip", value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the ID of the label displayed for the captcha failues errors
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_C_P_CaptchaErrorLabelID")]
        [LocalizedCategory("LC_Behavior")]
        public string CaptchaErrorLabelID
        {
            get { return RunBot.GetValue("igc_celi", String.Empty); }
            set { RunBot.SetValue("igc_celi", value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the ID of the label that will be set the Challenge text
        /// </summary>
        [LocalizedDescription("LD_C_P_CaptchaInfoTextLabel")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Behavior")]
        public string CaptchaInfoTextLabel
        {
            get { return RunBot.GetValue("igc_citl", String.Empty); }
            set { RunBot.SetValue("igc_citl", value); }
        }
        
        /// <summary>
        /// Gets a value that specifies the settings of the submit button.
        /// 
        /// Type: SubmitButton
        /// This is a complex Sub property.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            TypeConverter(typeof(ExpandableObjectConverter)),
            LocalizedCategory("LC_Behavior"),
            LocalizedDescription("LD_P_CaptchaSubmitButton")]
        public SubmitButton SubmitButton
        {

            get
            {
                if (this._submitButton == null)
                {
                    this._submitButton = new SubmitButton();
                    this._submitButton.Text = SR.GetString("LD_C_S_SubmitButtonText");
                }
                return this._submitButton;
            }
            set { this._submitButton = value; }
        }

        /// <summary>
        /// Gets a value that specifies the settings of the refresh (icon) button.
        /// 
        /// Type: CaptchaImageButton
        /// This is a complex Sub property.
        /// </summary>
        [NotifyParentProperty(true),
            PersistenceMode(PersistenceMode.InnerProperty),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            LocalizedDescription("LD_C_P_RefreshButton"),
            TypeConverter(typeof(ExpandableObjectConverter))]
        public CaptchaImageButton RefreshButton
        {
            get
            {
                if (this._refreshButton == null)
                {

                    this._refreshButton = new CaptchaImageButton(
                        this.RunBot,
                        "RefreshButton",
                        SR.GetString("LS_C_RefreshButton_Alt"));
                                        

                    this._refreshButton.SetupDefaultImages(RefreshButtonImageUrl, RefreshButtonHoverImageUrl, RefreshButtonPressedImageUrl);
                }

                return this._refreshButton;
            }
        }
        /// <summary>
        /// Gets a value that specifies the settings of the audio (icon) button.
        /// 
        /// Type: CaptchaImageButton
        /// This is a complex Sub property.
        /// </summary>
        [NotifyParentProperty(true),
            PersistenceMode(PersistenceMode.InnerProperty),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            LocalizedDescription("LD_C_P_AudioButton"),
            TypeConverter(typeof(ExpandableObjectConverter))]
        public CaptchaImageButton AudioButton
        {
            get
            {
                if (this._audioButton == null)
                {

                    this._audioButton = new CaptchaImageButton(
                        this.RunBot,
                        "AudioButton",
                        SR.GetString("LS_C_AudioButton_Alt"));

                    this._audioButton.SetupDefaultImages(AudioButtonImageUrl, AudioButtonHoverImageUrl, AudioButtonPressedImageUrl);
                }
                return this._audioButton;
            }
        }

        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_C_P_CaptchaValidationGroup")]
        [DefaultValue("")]
        public string ValidationGroup
        {
            get { return RunBot.GetValue("igc_vg", ""); }
            set { RunBot.SetValue("igc_vg", value); }
        }
        
        /// <summary>
        /// Creates the RunBot instance.
        /// </summary>
        /// <returns>Returns a new CaptchaBot instance.</returns>
        protected override RunBot CreateRunBot()
        {
            return new CaptchaBot(this);
        }

        /// <summary>
        /// Creates a new instance of the renderer.
        /// </summary>
        protected override RendererBase CreateRenderer()
        {
            return new CaptchaRenderer();
        }

        /// <summary>
        /// Creates child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            this.Controls.Add(InputValueEditor);
            this.Controls.Add(InvisibleTextBox);
            this.Controls.Add(this.SubmitButton);
        }

        /// <summary>
        /// Handles the Page Load event
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            bool invalid = false;
            try
            {
                if (this.Page != null && this.Page.Session != null)
                {
                    object temp = this.Page.Session;
                }
                else
                {
                    invalid = true;
                }
            }
            catch (Exception)
            {
                invalid = true;
            }
            if (invalid)
            {
                return;
            }
            this.Page.Session["CaptchaSoundsPath"] = CaptchaSoundsPath;
            this.Page.Session["CaptchaImagesPath"] = CaptchaImagesPath;
            this.Page.Session["CaptchaDictionaryMode"] = this.CaptchaDictionaryMode.ToString();
            
            if (DictionaryWords == null && this.CaptchaDictionaryMode == CaptchaDictionaryMode.Words)
            {
                DictionaryWords = new List<string>();
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(CaptchaDictionaryPath)))
                {
                    TextReader tr = new StreamReader(HttpContext.Current.Server.MapPath(CaptchaDictionaryPath));
                    string dictionary = null;

                    while ((dictionary = tr.ReadLine()) != null)
                    {
                        DictionaryWords.Add(dictionary);
                    }
                    tr.Close();
                }
            }
            else if (DictionaryQuestions == null && this.CaptchaDictionaryMode == CaptchaDictionaryMode.LogicalQuestionAnswer)
            {
                DictionaryQuestions = new Dictionary<string, string>();
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(CaptchaDictionaryPath)))
                {
                    TextReader tr = new StreamReader(HttpContext.Current.Server.MapPath(CaptchaDictionaryPath));
                    string question = null;
                    string answer = null;

                    while ((question = tr.ReadLine()) != null && (answer = tr.ReadLine()) != null)
                    {
                        DictionaryQuestions.Add(question, answer);
                    }
                    tr.Close();
                    AllKeys = new string[DictionaryQuestions.Count];
                    DictionaryQuestions.Keys.CopyTo(AllKeys, 0);
                    
                }
            }
            if (this.ValidationGroup != String.Empty)
            {
                this.Page.Validate(this.ValidationGroup);
                
            }
            else
            {
                this.Validate();
            }

        }

        /// <summary>
        /// Handles the PreRender event
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            bool invalid = false;
            try
            {
                if (this.Page != null && this.Page.Session != null)
                {
                    object temp = this.Page.Session;
                }
                else
                {
                    invalid = true;
                }
            }
            catch (Exception)
            {
                invalid = true;
            }
            if (invalid)
            {
                base.OnPreRender(e);
                return;
            }
            PreviousValue = Value;
            
            if (CaptchaImagesPath != "")
            {
                if (System.IO.Directory.Exists(HttpContext.Current.Server.MapPath(CaptchaImagesPath)))
                {
                    string[] files = System.IO.Directory.GetFiles(HttpContext.Current.Server.MapPath(CaptchaImagesPath));
                    int i = NextIndex(files.Length);
                    string tmp = files[i];
                    string captchaPath = HttpContext.Current.Server.MapPath(CaptchaImagesPath);
                    tmp = tmp.Replace(captchaPath + System.IO.Path.DirectorySeparatorChar, "");
                    this.Page.Session["CaptchaImagesPathExtension"] = tmp.Substring(tmp.IndexOf('.'), tmp.Length - tmp.IndexOf('.'));
                    Value = tmp.Substring(0, tmp.IndexOf('.'));
                }
            }
            else if (this.CaptchaDictionaryMode == CaptchaDictionaryMode.Words && DictionaryWords != null && DictionaryWords.Count > 0)
            {
                int i = NextIndex(DictionaryWords.Count);
                Value = DictionaryWords[i];
            }
            else if (this.CaptchaDictionaryMode == CaptchaDictionaryMode.LogicalQuestionAnswer && DictionaryQuestions != null && DictionaryQuestions.Count > 0)
            {
                int i = NextIndex(DictionaryQuestions.Count);
                Value = DictionaryQuestions[AllKeys[i]];
                ChallengeValue = AllKeys[i];
            }
            else if (CaptchaDictionaryMode == CaptchaDictionaryMode.Off)
            {
                Value = RandomString(false);
            }
            this.InputValueEditor.Value = string.Empty;

            if (this.ProtectionMode == ProtectionMode.FormSubmissionTimeout)
            {
                string guid = System.Guid.NewGuid().ToString();
                this.FormSubmissionTimeoutGuid = guid;
                this.Page.Session[FormSubmissionTimeoutGuid] = DateTime.Now.Ticks;
            }
            base.OnPreRender(e);
        }

        private static int NextIndex(int count)
        {
            if (count <= 0)
            {
                return 0;
            }
            byte[] buffer = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(buffer);
            }
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)count);
        }

        /// <summary>
        /// Occurs when the calback handling starts.
        /// </summary>
        /// <param name="callbackObject"></param>
        protected override void CallbackCreated(CallbackObject callbackObject)
        {
        }

        /// <summary>
        /// Provides an opportunity to handle the render of the callback response before a data related event is fired.
        /// </summary>
        /// <param name="callbackObject">The parameter contains the rendered result and the current values of various state properties which will be sent back to the client.</param>
        protected override void CallbackRender(CallbackObject callbackObject)
        {
            StringBuilder sb = new StringBuilder();
            ((IClientState)this.RunBot).WriteClientState(sb);
            callbackObject.ReturnList.Add(sb.ToString());

            System.IO.StringWriter sw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(sw);
            ((CaptchaRenderer)this.Renderer).RenderContents(hw);
            callbackObject.ReturnList.Add(sw.ToString());
        }

        private string RandomString(bool lowerCase)
        {
            StringBuilder captchaChars = new StringBuilder();
            for (int i = 0; i < this.CaptchaImageSettings.TextLength; i++)
            {
                char c = this.CaptchaImageSettings.CharacterSet[NextIndex(this.CaptchaImageSettings.CharacterSet.Length)];
                // To avoid duplicates, generate a new character until the chanracter isn't one that 
                // has already been generated for this captcha.            
                if (this.CaptchaImageSettings.EnableUniqueChars &&
                    this.CaptchaImageSettings.TextLength <= this.CaptchaImageSettings.CharacterSet.Length &&
                    captchaChars.ToString().IndexOf(c) >= 0)
                {
                    i--;
                    continue;
                }
                captchaChars.Append(c);
            }
            if (lowerCase)
            {
                return captchaChars.ToString().ToLower();
            }
            return captchaChars.ToString();
        }

        /// <summary>
        /// Gets or sets a value that indicates the error message that is displayed when an error occurs.
        /// </summary>
        [DefaultValue(""),
            LocalizedDescription("LD_C_LP_ErrorMessage")]
        public string ErrorMessage
        {
            get
            {
                string msg = RunBot.GetValue("igc_errormsg", string.Empty);
                
                if (DesignMode)
                {
                    if (ProtectionMode == ProtectionMode.Captcha)
                    {
                        if (msg != string.Empty) return msg;
                        return SR.GetString("ProtectionCaptchaError");
                    }
                    if (ProtectionMode == ProtectionMode.FormSubmissionTimeout)
                    {
                        if (msg != string.Empty) return msg;
                        return SR.GetString("ProtectionTimeoutError");
                    }
                    if (msg != string.Empty) return msg;
                    return SR.GetString("ProtectionTextBoxError");
                }
                if (!Page.IsPostBack && InputValue == string.Empty)
                {
                    return string.Empty;
                }
                if (RunBot.IsCallback) return string.Empty;
                if (ProtectionMode == ProtectionMode.Captcha)
                {
                    if (!IsValid)
                    {
                        if (msg != string.Empty) return msg;
                        return SR.GetString("ProtectionCaptchaError");
                    }
                }
                else if (ProtectionMode == ProtectionMode.FormSubmissionTimeout)
                {
                    if (!IsValid)
                    {
                        if (msg != string.Empty) return msg;
                        return SR.GetString("ProtectionTimeoutError");
                    }
                }
                else
                {
                    if (!IsValid)
                    {
                        if (msg != string.Empty) return msg;
                        return SR.GetString("ProtectionTextBoxError");
                    }
                }
                return string.Empty;


            }
            set { RunBot.SetValue("igc_errormsg", value); }
        }

        /// <summary>
        /// Gets or sets a value determining if the result of the captcha challenge was valid.
        /// </summary>
        [DefaultValue(false),
            LocalizedDescription("LD_C_LP_IsValid")]
        public bool IsValid { get { return RunBot.GetValue("igc_valid", false); } set { RunBot.SetValue("igc_valid", value); } }

        /// <summary>
        /// Validate the challenge response.
        /// </summary>
        public void Validate()
        {
            if (RunBot.IsCallback) return;
            if (this.ProtectionMode == ProtectionMode.Captcha)
            {
                if (this.Value.Equals(this.PreviousValue) && this.Page.IsPostBack)
                {
                    // A challenge cannot be repeated.
                    this.IsValid = false;
                    return;

                }
                if ((!this.CaptchaImageSettings.EnableCaseSensitivity && Value.ToLowerInvariant().Equals(InputValue.ToLowerInvariant())) ||
                    (this.CaptchaImageSettings.EnableCaseSensitivity && Value.Equals(InputValue)))
                {
                    this.IsValid = true;
                    return;
                }
                this.IsValid = false;
                return;

            }
            else if (this.ProtectionMode == ProtectionMode.InvisibleInputField)
            {
                // now check if invisible textbox is empty
                if (this.InvisibleTextBoxValue != string.Empty)
                {
                    this.IsValid = false;
                    return;
                }
                this.IsValid = true;
                return;
            }
            if (!Page.IsPostBack)
            {
                this.IsValid = true;
                return;
            }
            int cfpst = CurrentFormSubmissionTimeoutSeconds;
            // if no timestamp is stored return
            if (FormSubmissionTimeoutGuid == string.Empty)
            {
                return;
            }
            // take start and end timestamps
            object startValue = this.Page.Session[FormSubmissionTimeoutGuid];
            if (startValue == null)
            {
                this.IsValid = false;
                return;
            }
            long start = (long)startValue;
            long end = DateTime.Now.Ticks;
            long ticks = end - start;
            TimeSpan ts = new TimeSpan(ticks);
            double tsec = ts.TotalSeconds;
            if (cfpst >= this.FormSubmissionTimeoutSeconds && cfpst < tsec)
            {
                this.IsValid = true;
            }

            else
            {
                this.IsValid = false;
            }

            
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null && !DesignMode)
            {
                Page.RegisterRequiresControlState(this);
            }
        }

        protected override void LoadControlState(object savedState)
        {
            if (savedState != null)
            {
                _controlState = (object[])savedState;
                this._valueKey = (string)_controlState[0];
                
            }
        }

        protected override object SaveControlState()
        {
            _controlState = new object[] { this.ValueKey };
            return _controlState;
        }
    }

    #region -- ASSEMBLY NAMES ---
    class CalendarAssemblyRef
    {
        internal const string CalendarTypeName = "Infragistics.Web.UI.WebMonthCalendar";
        internal const string CalendarBehavior = "igCalendar.js";
        internal const string CalendarFolder = "Infragistics.Web.UI.EditorControls.WebMonthCalendar.js";
        internal const string CalendarFolder_release = "Infragistics.Web.UI.EditorControls.WebMonthCalendar.js_obf";
    }
    #endregion

    #region -- AutoPostBackFlags --
    /// <summary>
    ///   <para>Defines properties for automatic postback events for each action.</para>
    /// </summary>
    /// <remarks>
    ///   <seealso cref="CalendarAutoPostBackFlags.SelectionChanged"/>
    ///   <seealso cref="CalendarAutoPostBackFlags.VisibleMonthChanged"/>
    /// </remarks>
    public class CalendarAutoPostBackFlags : ObjectBase
    {
        #region Member Variables

        private const string SelectionChangedID = "A";
        private const string VisibleMonthChangedID = "B";

        #endregion //Member Variables

        #region Constructor

        public CalendarAutoPostBackFlags(bool trackViewState)
            : base(trackViewState) { }

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region SelectionChanged

        /// <summary>
        ///   <para>Gets/sets the <see cref="AutoPostBackFlag"/> for the SelectionChanged
        ///   event.</para>
        /// </summary>
        /// <remarks>
        ///   <seealso cref="CalendarClientEvents.SelectionChanged"/>
        /// </remarks>
        [LocalizedDescription("LD_CalendarAutoPostBackFlags_SelectionChanged")]
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag SelectionChanged
        {
            get { return (AutoPostBackFlag)GetValue(SelectionChangedID, (int)AutoPostBackFlag.Off); }
            set { SetValue(SelectionChangedID, (int)value); }
        }

        #endregion //SelectionChanged

        #region VisibleMonthChanged

        /// <summary>
        ///   <para>Gets/sets the <see cref="AutoPostBackFlag"/> for the VisibleMonthChanged
        ///   event.</para>
        /// </summary>
        /// <remarks>
        ///   <seealso cref="CalendarClientEvents.VisibleMonthChanged"/>
        /// </remarks>
        [LocalizedDescription("LD_CalendarAutoPostBackFlags_VisibleMonthChanged")]
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag VisibleMonthChanged
        {
            get { return (AutoPostBackFlag)GetValue(VisibleMonthChangedID, (int)AutoPostBackFlag.Off); }
            set { SetValue(VisibleMonthChangedID, (int)value); }
        }

        #endregion //VisibleMonthChanged

        #endregion //Public Properties

        #region Internal Properties

        #region IsEmpty

        public override bool IsEmpty
        {
            get { return (this.SelectionChanged == AutoPostBackFlag.Off && this.VisibleMonthChanged == AutoPostBackFlag.Off); }
        }

        #endregion //IsEmpty

        #endregion //Internal Properties

        #endregion //Properties

        #region Base Class Overrides

        #region ToString

        public override string ToString()
        {
            return IsEmpty ? string.Empty : SR.GetString("LD_HasData");
        }

        #endregion //ToString

        #endregion //Base Class Overrides
    }

    #endregion //AutoPostBackFlags
}
