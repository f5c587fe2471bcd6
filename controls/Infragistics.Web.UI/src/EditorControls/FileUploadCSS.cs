using System;
using System.Text;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// The collection of CSS properties that will be rendered for the current state of the file uploader.
    /// </summary>
    public class FileUploadCSS : ClientObjectBase
    {
        #region Members
        /// <summary>
        /// Each _PROP field is the key under which its property is stored through GetValue and
        /// SetValue, so every key must differ from the others in this class. Renaming a key means a
        /// value saved under the old key is no longer read back after a postback.
        /// </summary>
        private String clearClass_PROP = "fc0";
        private String startupBrowseButtonClasses_PROP = "fc1";
        private String baseClass_PROP = "fc2";
        private String fileUploadClasses_PROP = "fc3";
        private String multipleDialogClasses_PROP = "fc4";
        private String singleDialogClass_PROP = "fc5";
        private String browseButtonClass_PROP = "fc6";
        private String containerClass_PROP = "fc7";
        private String uploadProgressClass_PROP = "fc8";
        private String progressBarUploadClass_PROP = "fc9";
        private String summaryProgressBarClass_PROP = "fca";
        private String summaryProgressContainerClass_PROP = "fcb";
        private String summaryProgressbarLabelClass_PROP = "fcc";
        private String progressBarFileNameClass_PROP = "fcd";
        private String progressBarFileSizeClass_PROP = "fce";
        private String progressBarInnerHTMLContainerClass_PROP = "fcf";
        private String summaryInformationContainerClass_PROP = "fcg";
        private String summaryUploadedFilesLabelClass_PROP = "fch";
        private String summaryShowHideDetailsButtonClass_PROP = "fci";
        /// <summary>
        /// The keys run fc0 to fc9 and then fca to fcj, with no gaps and no repeats. A new property
        /// needs a new unused key in this sequence.
        /// </summary>
        private String hiddenClass_PROP = "fcj";
        #endregion Members

        #region Properties

        #region ClearClass

        /// <summary>
        /// Gets or sets the css class for all cleared images
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ClearClass
        {
            get
            {
                // An unset class reads as the empty string, never null. ToOption drops empty
                // values, so an unset class is left out of the script options entirely.
                return GetValue<String>(this.clearClass_PROP, "");
            }
            set
            {
                SetValue(this.clearClass_PROP, value);
            }
        }

        #endregion//ClearClass

        #region HiddenClass

        /// <summary>
        /// Gets or sets the css class that will be rendered to associate hidden information with hidden inputs
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_UF_CC_")]
        public string HiddenClass
        {
            get
            {
                return GetValue<String>(this.hiddenClass_PROP, "");
            }
            set
            {
                SetValue(this.hiddenClass_PROP, value);
            }
        }

        #endregion //HiddenClass

        #region StartupBrowseButtonClasses

        /// <summary>
        /// Gets or sets the css class for an HTML element that allows a user to add a file.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_P_UF_CC_")]
        public string StartupBrowseButtonClasses
        {
            get
            {
                return GetValue<String>(this.startupBrowseButtonClasses_PROP, "");
            }
            set
            {
                SetValue(this.startupBrowseButtonClasses_PROP, value);
            }
        }

        #endregion

        #region BaseClass

        /// <summary>
        /// Gets or sets the css class for general class display attributes
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string BaseClass
        {
            get
            {
                return GetValue<String>(this.baseClass_PROP, "");
            }
            set
            {
                SetValue(this.baseClass_PROP, value);
            }
        }

        #endregion // BaseClass

        #region FileUploadClasses

        /// <summary>
        /// Gets or sets the css classes for HTML elements that allow a user to enter information about the file to upload.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_UF_CC_")]
        public string FileUploadClasses
        {
            get
            {
                return GetValue<String>(this.fileUploadClasses_PROP, "");
            }
            set
            {
                SetValue(this.fileUploadClasses_PROP, value);
            }
        }

        #endregion //FileUploadClasses

        #region MultipleDialogClasses

        /// <summary>
        /// Gets or sets the  css classes for HTML elements that allow a user to add a file in a multi-file upload scenario.
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string MultipleDialogClasses
        {
            get
            {
                return GetValue<String>(this.multipleDialogClasses_PROP, "");
            }
            set
            {
                SetValue(this.multipleDialogClasses_PROP, value);
            }
        }

        #endregion //MultipleDialogClasses

        #region SingleDialogClass

        /// <summary>
        /// Gets or sets the css classes for HTML elements that allow ta user to enter a file to upload in a single file upload scenario.
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SingleDialogClass
        {
            get
            {
                return GetValue<String>(this.singleDialogClass_PROP, "");
            }
            set
            {
                SetValue(this.singleDialogClass_PROP, value);
            }
        } 
        #endregion //SingleDialogClass

        #region BrowseButtonClass

        /// <summary>
        /// Gets or sets the css class for the HTML element that allows a user to add another file to upload in a multi-file scenario.
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string BrowseButtonClass
        {
            get
            {
                return GetValue<String>(this.browseButtonClass_PROP, "");
            }
            set
            {
                SetValue(this.browseButtonClass_PROP, value);
            }
        }

        #endregion // BrowseButtonClass

        #region ContainerClass

        /// <summary>
        /// Gets or sets the css class for a container HTML element that contains the HTML elements related to the current file to upload (remove icon, uploaded indicator, text info, etc.)
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_P_UF_CC_")]
        [NotifyParentProperty(true)]
        public string ContainerClass
        {
            get
            {
                return GetValue<String>(this.containerClass_PROP, "");
            }
            set
            {
                SetValue(this.containerClass_PROP, value);
            }
        }

        #endregion // ContainerClass

        #region UploadProgressClass

        /// <summary>
        /// Gets or sets the css class for an HTML element  that renders an indicator showing completion for a current file to upload.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_UF_CC_")]
        [DefaultValue("")]
        public string UploadProgressClass
        {
            get
            {
                return GetValue<String>(this.uploadProgressClass_PROP, "");
            }
            set
            {
                SetValue(this.uploadProgressClass_PROP, value);
            }
        }

        #endregion //UploadProgressClass

        #region ProgressBarUploadClass

        /// <summary>
        /// Gets or sets the css class for an element that renders information about a current file to upload.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_UF_CC_")]
        public string ProgressBarUploadClass
        {
            get
            {
                return GetValue<String>(this.progressBarUploadClass_PROP, "");
            }
            set
            {
                SetValue(this.progressBarUploadClass_PROP, value);
            }
        }

        #endregion //ProgressBarUploadClass

        #region SummaryProgressBarClass

        /// <summary>
        /// Gets or sets the css class for an element that renders a progress indicator for a current upload.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_P_UF_CC_")]
        public string SummaryProgressBarClass
        {
            get
            {
                return GetValue<String>(this.summaryProgressBarClass_PROP, "");
            }
            set
            {
                SetValue(this.summaryProgressBarClass_PROP, value);
            }
        }

        #endregion //SummaryProgressBarClass

        #region SummaryProgressContainerClass

        /// <summary>
        /// Gets or sets the css class for a container that renders a progress indicator for a current upload.
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SummaryProgressContainerClass
        {
            get
            {
                return GetValue<String>(this.summaryProgressContainerClass_PROP, "");
            }
            set
            {
                SetValue(this.summaryProgressContainerClass_PROP, value);
            }
        }

        #endregion //SummaryProgressContainerClass

        #region SummaryProgressbarLabelClass

        /// <summary>
        /// Gets or sets the css class for an element that renders a progress lable for a current upload.
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SummaryProgressbarLabelClass
        {
            get
            {
                return GetValue<String>(this.summaryProgressbarLabelClass_PROP, "");
            }
            set
            {
                SetValue(this.summaryProgressbarLabelClass_PROP, value);
            }
        }

        #endregion //SummaryProgressbarLabelClass

        #region ProgressBarFileNameClass

        /// <summary>
        /// Gets or sets the CSS class to associated with the element that lists the
        /// name of the file that is current being progress.
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ProgressBarFileNameClass
        {
            get
            {
                return GetValue<String>(this.progressBarFileNameClass_PROP, "");
            }
            set
            {
                SetValue(this.progressBarFileNameClass_PROP, value);
            }
        } // ProgressBarFileNameClass

        #endregion

        #region ProgressBarFileSizeClass

        /// <summary>
        /// Gets or sets the CSS class to associate with the element
        /// that lists the size of the current file to be uploaded.
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ProgressBarFileSizeClass
        {
            get
            {
                return GetValue<String>(this.progressBarFileSizeClass_PROP, "");
            }
            set
            {
                SetValue(this.progressBarFileSizeClass_PROP, value);
            }
        } // ProgressBarFileSizeClass

        #endregion

        #region ProgressBarInnerHTMLContainerClass

        /// <summary>
        /// Gets or sets the css class for a container that renders the file name, progress bar, and current file size.
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ProgressBarInnerHTMLContainerClass
        {
            get
            {
                return GetValue<String>(this.progressBarInnerHTMLContainerClass_PROP, "");
            }
            set
            {
                SetValue(this.progressBarInnerHTMLContainerClass_PROP, value);
            }
        } // ProgressBarInnerHTMLContainerClass
        #endregion

        #region SummaryInformationContainerClass

        /// <summary>
        /// Gets or sets the css class for a container that renders a summary about the files currently to upload.
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SummaryInformationContainerClass
        {
            get
            {
                return GetValue<String>(this.summaryInformationContainerClass_PROP, "");
            }
            set
            {
                SetValue(this.summaryInformationContainerClass_PROP, value);
            }
        } // SummaryInformationContainerClass

        #endregion

        #region SummaryUploadedFilesLabelClass

        /// <summary>
        /// Gets or sets the css class for an element that renders the name of the current file uploaded.
        /// </summary>
        [LocalizedDescription("LD_P_UF_CC_")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SummaryUploadedFilesLabelClass
        {
            get
            {
                return GetValue<String>(this.summaryUploadedFilesLabelClass_PROP, "");
            }
            set
            {
                SetValue(this.summaryUploadedFilesLabelClass_PROP, value);
            }
        } // SummaryUploadedFilesLabelClass

        #endregion

        #region SummaryShowHideDetailsButtonClass

        /// <summary>
        /// Associates the CSS class to the button that is used to show or hide details of the current
        /// upload process.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_P_UF_CC_")]
        [NotifyParentProperty(true)]
        public string SummaryShowHideDetailsButtonClass
        {
            get
            {
                return GetValue<String>(this.summaryShowHideDetailsButtonClass_PROP, "");
            }
            set
            {
                SetValue(this.summaryShowHideDetailsButtonClass_PROP, value);
            }
        } // SummaryShowHideDetailsButtonClass

        #endregion

        #region Overrides
        /// <summary>
        /// Overridden. Serializes JS Contract
        /// </summary>
        protected override string ToOption()
        {
            string options = "";

            // When no view state exists yet, nothing has ever been set, and the method returns the
            // empty string rather than an empty "css:{}" object.
            if (HasViewState)
            {
                options += "css:{";
                // Reflection picks up every public property of the runtime type, including IsEmpty
                // and any properties inherited from ClientObjectBase. Any property whose value is
                // not null and not empty is written out. For IsEmpty, that value is False.
                Type type = GetType();
                System.Reflection.PropertyInfo[] props = type.GetProperties();

                // The flag puts a comma before every entry except the first, so the output never
                // has a leading or trailing comma.
                bool first = true;
                foreach (System.Reflection.PropertyInfo prop in props)
                {
                    object value = prop.GetValue(this, null);
                    // Properties that are null or empty are skipped, so each class that is set
                    // yields exactly one key in the output.
                    if (value != null && value.ToString() != String.Empty)
                    {

                        if (!first)
                            options += ",";

                        // The property name becomes the client key with its first letter
                        // lowercased, for example BaseClass set to "x" gives baseClass:'x'.
                        // Renaming a public property therefore changes the client-side option
                        // name.
                        options += prop.Name.Substring(0, 1).ToLowerInvariant() +
                            prop.Name.Substring(1) + ":'" + EncodeJsString(value.ToString()) + "'";

                        first = false;
                    }
                }

                options += "}";
            }

            return options;
        }

        #endregion //Overrides

        #region ClientObjectBase
        #region IsEmpty
        /// <summary>
        /// Returns true if all properties of this instance match those of the default property
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool IsEmpty
        {
            get
            {
                // With no view state, no property has been set, so every property still holds its
                // default.
                if (HasViewState == false)
                    return true;

                // This checks stored values directly rather than through the properties. Any
                // stored value that is not empty makes the object count as non-empty.
                foreach (string key in ViewState.Keys)
                {
                    if (ViewState[key] != null
                        && ((string)ViewState[key]) != String.Empty)
                        return false;
                }

                return true;
            }
        }
        #endregion

        #region ToString
        /// <summary>
        /// Overrides the default ToString method
        /// </summary>
        public override string ToString()
        {
            // An empty object shows as a blank string. Otherwise it shows a localized "has data"
            // text, falling back to "(Has Data)" when no localized text is found.
            if (IsEmpty)
                return String.Empty;

            string hasData = SR.GetString("LD_HasData");
            if (hasData != null && hasData.Length != 0)
                return hasData;

            return "(Has Data)";
        }
        #endregion
        #endregion ClientObjectBase
        #endregion // Properties
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FileUploadCSS"/> class.
        /// </summary>
        public FileUploadCSS()
            : base()
        {
        } // FileUploadCSS
        #endregion // Constructor

    }
}
