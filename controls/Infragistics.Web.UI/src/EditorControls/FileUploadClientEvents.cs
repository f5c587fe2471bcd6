using System;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Client-side events of the <see cref="WebUpload"/>
    /// </summary>
    public class FileUploadClientEvents : ClientControlClientEventsBase
    {
        #region Consts

        /// <summary>
        /// These IDs are indexes into the event slots and must match the order of _namesLocal.
        /// </summary>
        private const int FileSelectingID = 0;

        private const int FileSelectedID = 1;

        private const int FileUploadingID = 2;

        private const int FileUploadedID = 3;

        private const int FileUploadAbortedID = 4;

        private const int CancelAllClickedID = 5;

        private const int OnErrorID = 6;
        
        /// <summary>
        /// The constant is 8 while seven IDs and names are defined; it is not read in this file.
        /// </summary>
        private const int NumberOfPropertiesLocal = 8;

        #endregion // Consts

        #region Fields

        //the owner FileUpload
        private WebUpload _fileUpload;

        /// <summary>
        /// Names are registered in ID order, so position 0 is FileSelecting and position 6 is
        /// OnError; reordering one list without the other pairs handlers with the wrong events.
        /// </summary>
        private static string[] _namesLocal = new string[] { "FileSelecting", "FileSelected", "FileUploading", "FileUploaded", "FileUploadAborted", "CancelAllClicked", "OnError" };

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FileUploadClientEvents"/> class.
        /// </summary>
        /// <param name="owner">The owner <see cref="WebUpload"/> instance.</param>
        /// <param name="trackViewState"><b>true</b> to track viewstate changes.</param>
        public FileUploadClientEvents(WebUpload owner, bool trackViewState) : base(owner, trackViewState) 
        {
            // The names must be added before any GetProperty or SetProperty call can resolve an
            // ID.
            this.AddNames(_namesLocal);
            _fileUpload = owner;
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// The event is raised when the dialog window for selecting files is opened.
        /// </summary>
        [LocalizedDescription("LD_E_UF_FileSelecting")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("eventArgs", "jQuery.Event", "infoObject", "object")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, " +
         "Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " +
         AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string FileSelecting
        {
            // Each handler is stored by its ID slot and is empty by default, which matches the
            // DefaultValue of "".
            get { return GetProperty(FileSelectingID); }
            set { SetProperty(FileSelectingID, value); }
        }

        /// <summary>
        /// The event is raised when a user selects one or more files in the dialog window, and clicks the OK button in the dialog window.
        /// </summary>
        [LocalizedDescription("LD_E_UF_FileSelected")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("eventArgs", "jQuery.Event", "infoObject", "object")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, " +
             "Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " +
             AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string FileSelected
        {
            get { return GetProperty(FileSelectedID); }
            set { SetProperty(FileSelectedID, value); }
        }

        /// <summary>
        /// The event raised before file upload starts for each selected file.
        /// </summary>
        [LocalizedDescription("LD_E_UF_FileUploading")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("eventArgs", "jQuery.Event", "infoObject", "object")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, " +
             "Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " +
             AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string FileUploading
        {
            get { return GetProperty(FileUploadingID); }
            set { SetProperty(FileUploadingID, value); }
        }

        /// <summary>
        /// The event is raised when the upload for each file is complete.
        /// </summary>
        [LocalizedDescription("LD_E_UF_FileUploaded")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("eventArgs", "jQuery.Event", "infoObject", "object")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, " +
             "Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " +
             AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string FileUploaded
        {
            get { return GetProperty(FileUploadedID); }
            set { SetProperty(FileUploadedID, value); }
        }

        /// <summary>
        /// The event is raised when the upload for each file is aborted.
        /// </summary>
        [LocalizedDescription("LD_E_UF_FileUploadAborted")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("eventArgs", "jQuery.Event", "infoObject", "object")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, " +
             "Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " +
             AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string FileUploadAborted
        {
            get { return GetProperty(FileUploadAbortedID); }
            set { SetProperty(FileUploadAbortedID, value); }
        }

        /// <summary>
        /// The event raised when all files are cancelled
        /// </summary>
        [LocalizedDescription("LD_E_UF_CancelAllClicked")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("eventArgs", "jQuery.Event", "infoObject", "object")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, " +
             "Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " +
             AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string CancelAllClicked
        {
            get { return GetProperty(CancelAllClickedID); }
            set { SetProperty(CancelAllClickedID, value); }
        }

        /// <summary>
        /// The event raised before the error is shown.
        /// </summary>
        [LocalizedDescription("LD_E_UF_OnError")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("eventArgs", "jQuery.Event", "infoObject", "object")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, " +
             "Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " +
             AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string OnError
        {
            get { return GetProperty(OnErrorID); }
            set { SetProperty(OnErrorID, value); }
        }

        #endregion // Properties
    }
}
