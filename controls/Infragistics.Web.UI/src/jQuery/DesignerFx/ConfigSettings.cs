/*
 * Reads and writes one designer setting, whether to show the jQuery files import message, under a
 * registry path. Load reads only from the classes root hive and leaves the property unchanged when
 * the value is absent. Save creates missing keys along the way, and the property is true until it
 * is loaded or set.
 */
using System;
using Microsoft.Win32;

namespace Infragistics.Web.UI.jQuery.DesignerFx
{
    public class ConfigSettings
    {
        const string settingsRegPath = "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR3x";

        #region Constructor

        public ConfigSettings()
        {

        }

        #endregion Constructor

        #region Methods

        #region Public

        public bool Load()
        {
            // Each missing level of the key chain makes Load return false without touching the
            // property, so callers keep the default of true.
            RegistryKey naKey = Registry.ClassesRoot.OpenSubKey(settingsRegPath);
            if (naKey == null) //if does not exists
                return false;
            
            RegistryKey versionKey = naKey.OpenSubKey("Version11.1");
            if (versionKey == null) //if does not exists
                return false;

            RegistryKey settingsKey = versionKey.OpenSubKey("Settings");
            if (settingsKey == null) //if does not exists
                return false;

            object displayJQueryFilesImportMessageVal = settingsKey.GetValue("DisplayImportJQueryFilesMessage");
            if (displayJQueryFilesImportMessageVal != null)
            {
                string displayJQueryFilesImportMessageStr = displayJQueryFilesImportMessageVal.ToString();
                // Any stored value other than the text true, compared case-insensitively, reads as
                // false.
                if (displayJQueryFilesImportMessageStr.ToLower() == "true")
                    this.DisplayJQueryFilesImportMessage = true;
                else
                    this.DisplayJQueryFilesImportMessage = false;
            }

            return true;
        }


        public bool Save()
        {
            RegistryKey naKey = Registry.ClassesRoot.OpenSubKey(settingsRegPath, true);
            if (naKey == null) //if does not exists
            {
                // When the path is missing under the classes root, the chain is created under the
                // current user hive instead. Later keys are then opened or created beneath
                // whichever root was found.
                naKey = Registry.CurrentUser.CreateSubKey(settingsRegPath);
                if (naKey == null)
                    return false;
            }

            RegistryKey versionKey = naKey.OpenSubKey("Version11.1", true);
            if (versionKey == null) //if does not exists
            {
                versionKey = naKey.CreateSubKey("Version11.1");
                if (versionKey == null)
                    return false;
            }

            RegistryKey settingsKey = versionKey.OpenSubKey("Settings", true);
            if (settingsKey == null) //if does not exists
            {
                settingsKey = versionKey.CreateSubKey("Settings");
                if (settingsKey == null)
                    return false;
            }
                       

            // The bool is passed as an object, so the registry stores its string form, which the
            // text comparison in Load reads back.
            settingsKey.SetValue("DisplayImportJQueryFilesMessage", this.DisplayJQueryFilesImportMessage);

            return true;

        }

        #endregion //Public

        #endregion //Methods

        #region Properties

        bool displayJQueryFilesImportMessage = true;
        public bool DisplayJQueryFilesImportMessage
        {
            get
            {
                return this.displayJQueryFilesImportMessage; 
            }
            set
            {
                this.displayJQueryFilesImportMessage = value;
            }
        }
        #endregion //Properties
    }

}
