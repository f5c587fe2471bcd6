using System;
using System.Collections;
using System.Data;
using System.Text;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Drawing.Design;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Control that allows you to upload one or multiple files to a server or a file system via HTTP.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    [System.ComponentModel.Designer("Infragistics.Web.UI.jQuery.Design.WebUploadDesigner,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
    [UltraLicense("WebUpload")]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    public class WebUpload : ClientControlMain
    {

        /// <summary>
        /// Created lazily by the AllowedExtensions getter. The view-state and option code test this
        /// field rather than the property so that no empty collection is created.
        /// </summary>
        private FileUploadExtensionCollection _allowedExtensions; 
        /// <summary>
        /// Created lazily by the FileExtensionIcons getter. It follows the same lazy rule as
        /// _allowedExtensions.
        /// </summary>
        private FileUploadExtensionIconCollection _extensionIcons;

        /// <summary>
        /// Keys into the control's value store for each property. Each key must stay unique within
        /// this control, or two properties would read and write the same slot.
        /// </summary>
        string WIDTH_PROP = "uf0";
        string HEIGHT_PROP = "uf1";
        string AUTO_SUBMIT_PROP = "uf2";
        string MODE_PROP = "uf3";
        string MAX_SIM_UPLOADS_PROP = "uf4";
        string FILESIZEMETRIC_PROP = "ufa";
        string SHOW_FILE_EXT_ICON_PROP = "ufb";
        string UploadUrl_PROP = "ufc";
        string ProgressUrl_PROP = "ufd";
        string MaxUploadedFiles_PROP = "uf5";
        string LABEL_BROWSE_BUTTON_PROP = "uf6";
        string LabelAddButton_PROP = "ufe";
        string labelClearAllButton_PROP = "ufg";
        string labelSummaryTemplate_PROP = "ufh";
		string labelSummaryProgressBarTemplate_PROP = "ufi";
		string labelShowDetails_PROP = "ufj";
		string labelHideDetails_PROP = "ufk";
		string labelSummaryProgressButtonCancel_PROP = "ufl";
		string labelSummaryProgressButtonContinue_PROP = "ufm";
		string labelSummaryProgressButtonDone_PROP = "ufn";
		string labelProgressBarFileNameContinue_PROP = "ufo";
		string errorMessageMaxFileSizeExceeded_PROP = "ufp";
		string errorMessageGetFileStatus_PROP = "ufq";
		string errorMessageCancelUpload_PROP = "ufr";
		string errorMessageNoSuchFile_PROP = "ufs";
		string errorMessageOther_PROP = "uft";
		string errorMessageValidatingFileExtension_PROP = "ufu";
		string errorMessageAJAXRequestFileSize_PROP = "ufv";
		string errorMessageMaxUploadedFiles_PROP = "ufw";
		string errorMessageMaxSimultaneousFiles_PROP = "ufx";
		string FILESIZEDECIMALDISPLAY_PROP = "ufy";
        /// <summary>
        /// The key that holds the generated client id. It is set once by the ClientControlId getter
        /// and then reused.
        /// </summary>
        string ClientControlId_PROP = "uf16";

        /// <summary>
        /// Fires when the upload has been started.
        /// </summary>
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_UploadStarting")]
        public event EventHandler<UploadStartingEventArgs> UploadStarting
        {
            // Handlers are not kept on this instance. They are registered with the shared
            // UploadProgressManager under ClientControlId, so the id must be the same when a
            // handler is added and when it is removed.
            add
            {
                // Reading ClientControlId here may generate and store a new id if none exists yet.
                UploadProgressManager.Instance.AddStartingUploadEventHandler(this.ClientControlId, value);
            }
            remove
            {
                // Removal only succeeds if ClientControlId matches the id used when the handler
                // was added.
                UploadProgressManager.Instance.RemoveStartingUploadEventHandler(this.ClientControlId, value);
            }
            
        }

        /// <summary>
        /// Fires when the last server request for a given upload has returned and before the final upload status is retrieved.
        /// </summary>
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_UploadFinishing")]
        public event EventHandler<UploadFinishingEventArgs> UploadFinishing
        {
            add
            {
                // The handler is keyed by ClientControlId, the same as UploadStarting.
                UploadProgressManager.Instance.AddFinishingUploadEventHandler(this.ClientControlId, value);
            }
            remove
            {
                UploadProgressManager.Instance.RemoveFinishingUploadEventHandler(this.ClientControlId, value);
            }
        }

        /// <summary>
        /// Fires after an upload has been completed.
        /// </summary>
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_UploadFinished")]
        public event EventHandler<UploadFinishedEventArgs> UploadFinished
        {
            add
            {
                // The handler is keyed by ClientControlId, the same as UploadStarting.
                UploadProgressManager.Instance.AddFinishedUploadEventHandler(this.ClientControlId, value);
            }
            remove
            {
                UploadProgressManager.Instance.RemoveFinishedUploadEventHandler(this.ClientControlId, value);
            }
            
        }


        /// <summary>
        /// The width of the Upload control in pixels or percentages.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Unit), "")]
        [WidgetOption()]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_Width")]
        public override Unit Width
        {
            get
            {
                // Unit.Empty is returned when no width has been set, which matches the
                // DefaultValue attribute above.
                return this.GetValue<Unit>(WIDTH_PROP, Unit.Empty);
            }
            set
            {
                this.SetValue(WIDTH_PROP, value);
            }
        }


        /// <summary>
        /// The height of the Upload control in pixels or percentages.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Unit), "")]
        [WidgetOption()]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_Height")]
        public override Unit Height
        {
            get
            {
                return this.GetValue<Unit>(HEIGHT_PROP, Unit.Empty);
            }
            set
            {
                this.SetValue(HEIGHT_PROP, value);
            }
        }

        
        /// <summary>
        /// Specifies if the upload will be performed automatically.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [WidgetOption("autostartupload")]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_UF_AutoStartUpload")]
        public bool AutoStartUpload
        {
            get
            {
                // The option name is given explicitly as "autostartupload" in WidgetOption, rather
                // than taken from the property name.
                return this.GetValue<bool>( AUTO_SUBMIT_PROP, false );
            }

            set
            {
                this.SetValue(AUTO_SUBMIT_PROP, value);
            }
        }


        /// <summary>
        /// Specifies the mode in which the upload operates.
        /// </summary>
        [System.ComponentModel.DefaultValue(FileUploadMode.Single)]
        [WidgetOption()]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_Mode")]
        public FileUploadMode Mode
        {
            get
            {
                // Single is both the fallback here and the designer default. Keep the two in sync.
                return this.GetValue<FileUploadMode>(MODE_PROP, FileUploadMode.Single);
            }
            set
            {
                this.SetValue(MODE_PROP, value);
            }
        }

      

        /// <summary>
        /// Specifies the maximum number of files that may be uploaded simultaneously.
        /// </summary>
        [System.ComponentModel.DefaultValue(1)]
        [WidgetOption()]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_UF_MaxSimultaneousFilesUploads")]
        public int MaxSimultaneousFilesUploads
        {
            get
            {
                // The fallback of 1 must match DefaultValue(1).
                return this.GetValue<int>(MAX_SIM_UPLOADS_PROP, 1);
            }
            set
            {
                this.SetValue(MAX_SIM_UPLOADS_PROP, value);
            }
        }

        /// <summary>
        /// Specifies the collection of allowed extensions that the file content type must match.
        /// </summary>
        [Editor("Infragistics.Web.UI.jQuery.Design.ExtensionItemCollectionEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_UF_AllowedExtensions")]
        public FileUploadExtensionCollection AllowedExtensions
        {
            get
            {
                // The collection is created on first access. If view state is already being
                // tracked, the new collection starts tracking too, so that later changes are
                // saved.
                if (this._allowedExtensions == null)
                {
                    this._allowedExtensions = new FileUploadExtensionCollection();

                    if (this.IsTrackingViewState)
                        ((IStateManager)_allowedExtensions).TrackViewState();
                }
                return _allowedExtensions;
            }
        }

        /// <summary>
        /// Shows extension even if there if the file name is still uploading
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_UF_ShowFileExtensionIcon")]
        public bool ShowFileExtensionIcon
        {
            get
            {
                return this.GetValue<bool>(SHOW_FILE_EXT_ICON_PROP, true);
            }
            set
            {
                this.SetValue(SHOW_FILE_EXT_ICON_PROP, value);
            }
        }

        /// <summary>
        /// The desired size that will be displayed to the user
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue(SizeMetric.Auto)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_UF_FileSizeMetric")]
        public SizeMetric FileSizeMetric
        {
            get
            {
                // Auto is the fallback and must match the DefaultValue attribute.
                return this.GetValue<SizeMetric>(FILESIZEMETRIC_PROP, SizeMetric.Auto);
            }
            set
            {
                this.SetValue(FILESIZEMETRIC_PROP, value);
            }
        }

        /// <summary>
        /// The url to the aspx page that will perform the upload
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("ig_fua34sf345sdf13sdf3454erdsf2345asd3425df5235d54df345.aspx")]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_UF_UploadUrl")]
        public string UploadUrl
        {
            get
            {
                // The literal default appears twice, here and in DefaultValue. Both must be
                // changed together.
                return this.GetValue<string>(UploadUrl_PROP, "ig_fua34sf345sdf13sdf3454erdsf2345asd3425df5235d54df345.aspx");
            }
            set
            {
                this.SetValue(UploadUrl_PROP, value);
            }
        }


        /// <summary>
        /// Specifies the maximum number of files that will be uploaded in Add mode. Ignored in Single mode.
        /// To specify a size limit on the used temp area us the maxRequestLength of the httpRuntime in the web.config
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue(-1)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_UF_MaxUploadedFiles")]
        public int MaxUploadedFiles
        {
            get
            {
                // The fallback of -1 must match DefaultValue(-1).
                return this.GetValue<int>(MaxUploadedFiles_PROP, -1);
            }
            set
            {
                this.SetValue(MaxUploadedFiles_PROP, value);
            }
        }

        /// <summary>
        /// The url to the IGUploadStatusHandler.ashx that will be called periodically when uploading both from the client
        /// and from the serverside in order to retrieve the current status. It must be in the same location as the UploadUrl.
        /// </summary>
        [WidgetOption()]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_UF_ProgressUrl")]
        public string ProgressUrl
        {
            get
            {
                // No DefaultValue attribute is declared for this property, unlike the others.
                return this.GetValue<string>(ProgressUrl_PROP, "IGUploadStatusHandler.ashx");
            }
            set
            {
                this.SetValue(ProgressUrl_PROP, value);
            }
        }
     
         /// <summary>
        /// Provides a way for users to define icons that correspond to specific extensions.
        /// </summary>
        [Editor("Infragistics.Web.UI.jQuery.Design.ExtensionIconsItemCollectionEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_UF_FileExtensionIcons")]
        public FileUploadExtensionIconCollection FileExtensionIcons
        {
            get
            {
                // The collection is created lazily and starts tracking view state if tracking is
                // already on, as AllowedExtensions does.
                if (this._extensionIcons == null)
                {
                    this._extensionIcons = new FileUploadExtensionIconCollection();

                    if (this.IsTrackingViewState)
                        ((IStateManager)_extensionIcons).TrackViewState();
                }
                return _extensionIcons;
            }
        }

        
        /// <summary>
        /// Text to be shown in the browse button.
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelUploadButton")]
        public string LabelUploadButton
        {
            get
            {
                // An empty string is both the fallback and the designer default for every label
                // and error text below.
                return this.GetValue<string>(LABEL_BROWSE_BUTTON_PROP, "");
            }
            set
            {
                this.SetValue(LABEL_BROWSE_BUTTON_PROP, value);
            }
        }

        /// <summary>
        /// Text to be shown in the add new file button.
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelAddButton")]
        public string LabelAddButton
        {
            get
            {
                return this.GetValue<string>(LabelAddButton_PROP, "");
            }
            set
            {
                this.SetValue(LabelAddButton_PROP, value);
            }
        }
      
        /// <summary>
        /// The text to be shown in the clear all button.
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelClearAllButton")]
        public string LabelClearAllButton
        {
            get
            {
                return this.GetValue<string>(labelClearAllButton_PROP, "");
            }
            set
            {
                this.SetValue(labelClearAllButton_PROP, value);
            }
        }


        /// <summary>
        /// Template containing placeholders for the values to be shown as a summary
        /// in Add mode.
        /// <br />${fileCount} - the number of current uploading files
        /// <br />${successCount} - the number of currently succesfully uploaded files
        /// <br />${failedCount} - the number of currently failed uploaded files
        /// <br />${cancelledCount} - the number of currently cancelled uploaded files
        /// <br />${previouslyUploadedFileCount} - the number of currently cancelled uploaded files
        /// <br />${uploadedBytesFormatted} - the number of currently uploaded bytes formatted in B, KB, MB, GB
        /// <br />${totalBytesFormatted} - the total file bytes to be uploaded formatted in B, KB, MB, GB
        /// <br />${leftBytesFormatted} - the left bytes to be uploaded formatted in B, KB, MB, GB
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelSummaryTemplate")]
        public string LabelSummaryTemplate
        {
            get
            {
                return this.GetValue<string>(labelSummaryTemplate_PROP, "");
            }
            set
            {
                this.SetValue(labelSummaryTemplate_PROP, value);
            }
        }
    
     
        /// <summary>
        /// Template containing placeholders for the values to be showned in the expandable area of the summary
        /// in Add mode when a particulat info bar is expanded.
        /// <br />${fileCount} - the number of current uploading files
        /// <br />${successCount} - the number of currently succesfully uploaded files
        /// <br />${failedCount} - the number of currently failed uploaded files
        /// <br />${cancelledCount} - the number of currently cancelled uploaded files
        /// <br />${uploadedBytes} - the number of currently uploaded bytes
        /// <br />${totalBytes} - the total file bytes to be uploaded
        /// <br />${leftBytesFormatted} - the left bytes to be uploaded formatted in B, KB, MB, GB
        /// <br />${fileName}  - the name of the file being uploaded to the server at the momement
        /// <br />${extension} - the extension of the file being uploaded to the server at the momement
        /// <br />${uploadingPercentage}  - the percentage of the file currently being uploaded to the client
        /// <br />${uploadedPercentage} - the percentage of the file currently being uploaded to the client
        /// <br />${uploadedBytesFormatted} - the number of currently uploaded bytes formatted in B, KB, MB, GB
        /// <br />${totalBytesFormatted} - the total file bytes to be uploaded formatted in B, KB, MB, GB
        /// <br />${leftBytesFormatted} - the left bytes to be uploaded formatted in B, KB, MB, GB
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelSummaryProgressBarTemplate")]
        public string LabelSummaryProgressBarTemplate
        {
            get
            {
                return this.GetValue<string>(labelSummaryProgressBarTemplate_PROP, "");
            }
            set
            {
                this.SetValue(labelSummaryProgressBarTemplate_PROP, value);
            }
        }

        /// <summary>
        /// Label for the show details button in Add mode
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelShowDetails")]
        public string LabelShowDetails
        {
            get
            {
                return this.GetValue<string>(labelShowDetails_PROP, "");
            }
            set
            {
                this.SetValue(labelShowDetails_PROP, value);
            }
        }


        /// <summary>
        /// Label for the hide details button in Add mode
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelHideDetails")]
        public string LabelHideDetails
        {
            get
            {
                return this.GetValue<string>(labelHideDetails_PROP, "");
            }
            set
            {
                this.SetValue(labelHideDetails_PROP, value);
            }
        }

        /// <summary>
        /// Label for the cancel link when a file is being uploaded
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelSummaryProgressButtonCancel")]
        public string LabelSummaryProgressButtonCancel
        {
            get
            {
                return this.GetValue<string>(labelSummaryProgressButtonCancel_PROP, "");
            }
            set
            {
                this.SetValue(labelSummaryProgressButtonCancel_PROP, value);
            }
        }

        /// <summary>
        /// Label for the continue link when a file has not been selected to be uploaded
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelSummaryProgressButtonContinue")]
        public string LabelSummaryProgressButtonContinue
        {
            get
            {
                return this.GetValue<string>(labelSummaryProgressButtonContinue_PROP, "");
            }
            set
            {
                this.SetValue(labelSummaryProgressButtonContinue_PROP, value);
            }
        }

        /// <summary>
        /// Label for the done link of the bar status in case an exception has occurred
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelSummaryProgressButtonDone")]
        public string LabelSummaryProgressButtonDone
        {
            get
            {
                return this.GetValue<string>(labelSummaryProgressButtonDone_PROP, "");
            }
            set
            {
                this.SetValue(labelSummaryProgressButtonDone_PROP, value);
            }
        }

        /// <summary>
        /// Label for the continue link when a file has not been selected to be uploaded
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_LabelProgressBarFileNameContinue")]
        public string LabelProgressBarFileNameContinue
        {
            get
            {
                return this.GetValue<string>(labelProgressBarFileNameContinue_PROP, "");
            }
            set
            {
                this.SetValue(labelProgressBarFileNameContinue_PROP, value);
            }
        }


        /// <summary>
        /// Error message template that will be displayed if the maximum allowed file size has been exceeded
        /// Placeholders
        /// ${fileName} - The file name
        /// ${fileLength} - the length of the file
        ///  ${maxFileLength} - the maximum allowed size
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_ErrorMessageMaxFileSizeExceeded")]
        public string ErrorMessageMaxFileSizeExceeded
        {
            get
            {
                return this.GetValue<string>(errorMessageMaxFileSizeExceeded_PROP, "");
            }
            set
            {
                this.SetValue(errorMessageMaxFileSizeExceeded_PROP, value);
            }
        }
     
        /// <summary>
        /// Error message template that will be displayed if there is an error while requesting the status of some file
        /// the template is processed by plain "replacement" with the file name
        /// Placeholders
        /// ${fileName} - The file name
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_ErrorMessageGetFileStatus")]
        public string ErrorMessageGetFileStatus
        {
            get
            {
                return this.GetValue<string>(errorMessageGetFileStatus_PROP, "");
            }
            set
            {
                this.SetValue(errorMessageGetFileStatus_PROP, value);
            }
        }


        /// <summary>
        /// Error message template that will be displayed if the cancelling of the upload of some file has encountered an error
        /// Placeholders
        /// ${fileName} - The file name
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_ErrorMessageCancelUpload")]
        public string ErrorMessageCancelUpload
        {
            get
            {
                return this.GetValue<string>(errorMessageCancelUpload_PROP, "");
            }
            set
            {
                this.SetValue(errorMessageCancelUpload_PROP, value);
            }
        }


        /// <summary>
        /// Error message display for non existing file
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_ErrorMessageNoSuchFile")]
        public string ErrorMessageNoSuchFile
        {
            get
            {
                return this.GetValue<string>(errorMessageNoSuchFile_PROP, "");
            }
            set
            {
                this.SetValue(errorMessageNoSuchFile_PROP, value);
            }
        }


        /// <summary>
        /// Error message display for other possible errors with uploading
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_ErrorMessageOther")]
        public string ErrorMessageOther
        {
            get
            {
                return this.GetValue<string>(errorMessageOther_PROP, "");
            }
            set
            {
                this.SetValue(errorMessageOther_PROP, value);
            }
        }

        /// <summary>
        /// Error message template that will be displayed if there is an error while validating a given file extensions
        /// Placeholders
        /// ${fileName} - The file name
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_ErrorMessageValidatingFileExtension")]
        public string ErrorMessageValidatingFileExtension
        {
            get
            {
                return this.GetValue<string>(errorMessageValidatingFileExtension_PROP, "");
            }
            set
            {
                this.SetValue(errorMessageValidatingFileExtension_PROP, value);
            }
        }


        /// <summary>
        /// Error message template that will be displayed if the AJAX request is too big
        /// Placeholders
        /// ${maxAJAXRequestLength} - the allowed maximum length of the request
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_ErrorMessageAJAXRequestFileSize")]
        public string ErrorMessageAJAXRequestFileSize
        {
            get
            {
                return this.GetValue<string>(errorMessageAJAXRequestFileSize_PROP, "");
            }
            set
            {
                this.SetValue(errorMessageAJAXRequestFileSize_PROP, value);
            }
        }


        /// <summary>
        /// Error message template that will be displayed if the maximum allowed number of files to upload in Add mode has been exceeded.
        /// Placeholders
        /// ${maxUploadedFiles} - the allowed maximum number of files
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_ErrorMessageMaxUploadedFiles")]
        public string ErrorMessageMaxUploadedFiles
        {
            get
            {
                return this.GetValue<string>(errorMessageMaxUploadedFiles_PROP, "");
            }
            set
            {
                this.SetValue(errorMessageMaxUploadedFiles_PROP, value);
            }
        }



        /// <summary>
        /// Error message template that will be displayed if the maximum allowed number of simultaneous files to upload 
        /// in Add mode has been exceeded.
        /// Placeholders
        /// ${maxSimultaneousFilesUploads} - the allowed maximum number of simultaneous files
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_UF_ErrorMessageMaxSimultaneousFiles")]
        public string ErrorMessageMaxSimultaneousFiles
        {
            get
            {
                return this.GetValue<string>(errorMessageMaxSimultaneousFiles_PROP, "");
            }
            set
            {
                this.SetValue(errorMessageMaxSimultaneousFiles_PROP, value);
            }
        }




        /// <summary>
        /// Specifies the number of decimal places to display when displaying files sizes
        /// </summary>
        [WidgetOption()]
        [System.ComponentModel.DefaultValue(2)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_UF_FileSizeDecimalDisplay")]
        public int FileSizeDecimalDisplay
        {
            get
            {
                // The fallback of 2 decimals must match DefaultValue(2).
                return this.GetValue<int>(FILESIZEDECIMALDISPLAY_PROP, 2);
            }
            set
            {
                this.SetValue(FILESIZEDECIMALDISPLAY_PROP, value);
            }
        }

        /// <summary>
        /// A stable per-control id used to tie the server-side event handlers to the client widget.
        /// On first read, when nothing is stored or the stored value is empty, a new GUID is
        /// created and saved. Later reads then return that same value for as long as the stored
        /// value is kept.
        /// </summary>
        string ClientControlId
        {
            get 
            {
                string controlId = this.GetValue<string>(ClientControlId_PROP, string.Empty);
                if (string.IsNullOrEmpty(controlId))
                {
                    // Example: a first read with nothing stored yields a value such as
                    // "3f2504e0-4f89-11d3-9a0c-0305e82c3301". That value is stored, and every
                    // following read returns it.
                    controlId = Guid.NewGuid().ToString();
                    this.SetValue(ClientControlId_PROP, controlId);
                }
                return controlId;
            }
        }

        /// <summary>
        /// Gets the client-side event handlers that are subscribed to events raised by the client upload control on the page.
        /// </summary>
        [LocalizedDescription("LD_ClientEvents")]
        [LocalizedCategory("LC_Behavior")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FileUploadClientEvents ClientEvents
        {
            get
            {
                // The base class returns a general events object, created through
                // CreateClientEvents. The cast goes through object, and it holds only because
                // CreateClientEvents returns a FileUploadClientEvents.
                return (FileUploadClientEvents)(object)this.GetClientEventsObject();
            }
        }

        protected override ClientControlClientEventsBase CreateClientEvents()
        {
            // The events object starts tracking view state if this control already is.
            return new FileUploadClientEvents(this, this.IsTrackingViewState);
        }

        #region Internal

        
        /// <summary>
        /// The jQuery widget name that the client-side script initialises.
        /// </summary>
        internal protected override string WidgetName
        {
            get { return "igUpload"; }
        }


        protected override string DesignTimeImgSrc
        {
            get
            {
                // The resource name comes from the string table, so it must match an embedded web
                // resource of this type.
                return Page.ClientScript.GetWebResourceUrl(GetType(), SR.GetString("LD_UF_DesignTimeUrl"));
            }
        }

        /// <summary>
        /// Appends the collection options and the control id to the base options string as
        /// comma-separated name:value pairs. Example: a base of "mode:'single'" with no collections
        /// gives "mode:'single',controlId:'&lt;guid&gt;'".
        /// </summary>
        protected override string WriteOptions()
        {
            string options = base.WriteOptions();

            // The backing field is tested first so that an untouched collection is not created
            // just to be counted. Empty collections are left out of the options.
            if (this._allowedExtensions != null && this.AllowedExtensions.Count > 0)
            {
                // A comma is added only between entries, so the string never starts with a
                // separator.
                if (options.Length > 0)
                    options += ",";

                options += string.Format("allowedExtensions:{0}", ((IJQueryOption)this.AllowedExtensions).ToOption());
            }

            if (this._extensionIcons != null && this.FileExtensionIcons.Count > 0)
            {
                if (options.Length > 0)
                    options += ",";

                options += string.Format("fileExtensionIcons:{0}", ((IJQueryOption)this.FileExtensionIcons).ToOption());
            }

            // The controlId is always written last. The client uses it to match its status
            // requests with the handlers registered on the server.
            if( options.Length > 0 )
                options += ",";

            options += String.Format("controlId:'{0}'", this.ClientControlId);
            
            return options;
        }

        /// <summary>
        /// The state is saved as three slots in a fixed order: base state, then icons, then
        /// extensions. LoadViewState reads them by the same indexes, so the two methods must change
        /// together. A null slot means the collection was never created.
        /// </summary>
        protected override object SaveViewState()
        {
            return new ArrayList()
            {
                base.SaveViewState(),
                this._extensionIcons != null ? (((IStateManager)this._extensionIcons).SaveViewState()) : null,
                this._allowedExtensions != null ? (((IStateManager)this._allowedExtensions).SaveViewState()) : null
            };
        }

        /// <summary>
        /// Expects the three-slot list built by SaveViewState. Slot order matters.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            ArrayList state = (ArrayList)savedState;

            base.LoadViewState(state[0]);

            // The collection getters are used here so that collections are created on demand when
            // saved state exists for them.
            if (state[1] != null)
                (((IStateManager)this.FileExtensionIcons)).LoadViewState(state[1]);
            
            if( state[2] != null )
                (((IStateManager)this.AllowedExtensions)).LoadViewState(state[2]);
        }

        /// <summary>
        /// Only collections that already exist are switched to tracking. Collections created later
        /// start tracking in their getters.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();

            if (this._extensionIcons != null)
                ((IStateManager)this._extensionIcons).TrackViewState();

            if (this._allowedExtensions != null)
                ((IStateManager)this._allowedExtensions).TrackViewState();
        }


        protected override void OnInit(EventArgs e)
        {

            if (!DesignMode)
            {

                var sessionId = Page.Session.SessionID;
            }

            base.OnInit(e);

        }

        #endregion //Internal

        
    }
}
