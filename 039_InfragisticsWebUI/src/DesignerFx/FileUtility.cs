/*
 * Static helpers copy directory trees, clear read-only attributes, delete files and trees, shorten
 * paths for display, compare folder paths, and find the default style library. For that library
 * they use the path stored in ConfigSettings and fall back to registry keys under
 * HKEY_CLASSES_ROOT. RemoveReadOnlyFromFile and DeleteDirectory swallow exceptions and work
 * best-effort, while DeleteFolder and DeleteFile let failures reach the caller. A second namespace
 * block adds a yes-only dialog whose checkbox writes the inverse of
 * ConfigSettings.DisplayStyleSetImportMessage. It also adds a class that loads an XML config, adds
 * a section declaration to it and scans the EnvDTE solution for web.config files, and the
 * ProjectItem record that scan fills.
 */
namespace Infragistics.Web.UI.DesignerFx
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Windows.Forms;
	using System.Text;
    using EnvDTE;
    using Microsoft.Win32;
    using Infragistics.Shared;


	/// <summary>
	/// Helper methods for copying, deleting and locating files and folders.
	/// </summary>
	public class FileUtility
	{
		/// <summary>
		/// Copies files from one location to another. If it encounter a problem it will prompt the user and give the
		/// options to cancel or continue. The user can also click on read only files to make them writeable.
		/// </summary>
		/// <param name="from">Source directory to copy FROM</param>
		/// <param name="to">Destination directory to copy files TO</param>
		public static void CopyDirectory( string from, string to )
		{
			// No callbacks are passed, so an existing target folder is copied into without asking,
			// and read-only target files are made writable and overwritten.
			CopyDirectory( from, to, null, null );
		}

		/// <summary>
		/// Recursively copies sub directories from one location to another...
		/// </summary>
		/// <param name="from">Source directory to copy FROM</param>
		/// <param name="to">Destination directory to copy files TO</param>
		/// <param name="confirmMethod">Method to invoke for directory overrides</param>
		/// <param name="confirmReadOnly">Method to invoke for files that are read only</param>
		public static void CopyDirectory( string from, string to, ConfirmMethod confirmMethod, ConfirmMethod confirmReadOnly )
		{
			// A missing source is reported in a message box and nothing is copied; no exception
			// reaches the caller.
			if( !Directory.Exists( from ) )
			{
                MessageBox.Show(string.Format(SR.GetString("AS_DirectoryNotExist"), from));
				return;
			}
			if( Directory.Exists( @to ) )
			{
				// confirmMethod receives the existing target path; returning false skips the whole
				// copy for this folder, subfolders included.
				if( confirmMethod != null )
						if( !confirmMethod( to ) )
							return;

			}
			else
			{
				Directory.CreateDirectory( @to );
			}

			string[] files = Directory.GetFiles( @from );
			string file;
			string destFile;
			bool copyFile;

			// Files of this source folder are copied first, overwriting targets with the same
			// name; subfolders are handled afterwards.
			foreach( string fileWithDirectory in files )
			{
				file = Path.GetFileName( fileWithDirectory );
				destFile = to + "\\" + file;
				copyFile = true;
				// A read-only target would make File.Copy with overwrite fail, so it is made
				// writable first. With no confirmReadOnly callback this happens without asking,
				// and a false answer leaves only that one file as it was.
				if ( File.Exists( destFile ) )
				{
					System.IO.FileAttributes existingAttributes = File.GetAttributes( destFile );
					if ( ( existingAttributes & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly )
					{
						if ( confirmReadOnly == null || confirmReadOnly( destFile ) )
						{
							RemoveReadOnlyFromFile( destFile );
						}
						else
							copyFile = false;
					}
				}
				if ( copyFile )
                    File.Copy(fileWithDirectory, destFile, true);
			}
			string[] dirs = Directory.GetDirectories( @from );
			string subDir;
			// Subfolders recurse through the two-argument overload, so neither callback is passed
			// down. Below the top level, existing folders are merged into and read-only targets
			// are made writable without asking. Each target subfolder is created before the
			// recursive call checks for it.
			foreach( string dirpath in dirs )
			{
				subDir = Path.GetFileName( dirpath );
				Directory.CreateDirectory( to + "\\" + subDir );
				CopyDirectory( dirpath, to + "\\" + subDir );
			}
		}

		/// <summary>
		/// Removes ReadOnly attributes from files recursively in a directory.
		/// </summary>
		/// <param name="dir">Directory to remove ReadOnly properties from</param>
		public static void RemoveReadOnlyFromDirectory( string dir )
		{
			// Clears attributes on every file at each level, going depth-first into subfolders;
			// the folders' own attributes are left unchanged.
			string[] files = Directory.GetFiles( @dir );

			foreach( string file in files )
			{
				RemoveReadOnlyFromFile( file );
			}

			string[] dirs = Directory.GetDirectories( @dir );
			foreach( string _dir in dirs )
			{
				RemoveReadOnlyFromDirectory( _dir );
			}
		}

		/// <summary>
		/// Removes readonly attribute of a file.
		/// </summary>
		/// <param name="file">file path and name</param>
		public static void RemoveReadOnlyFromFile( string file )
		{
			// Any exception, such as a missing file or denied access, is swallowed, so the caller
			// gets no sign that the file is still read-only.
			try
			{
				FileInfo fi = new FileInfo( file );
				fi.Attributes = (System.IO.FileAttributes)(fi.Attributes - System.IO.FileAttributes.ReadOnly);
				fi.Attributes = (System.IO.FileAttributes)(fi.Attributes - System.IO.FileAttributes.Hidden);
				// Whatever the two subtractions leave, this assignment sets the attributes to
				// Normal, so read-only, hidden and every other flag end up cleared.
				fi.Attributes = System.IO.FileAttributes.Normal;
			}
			catch(System.Exception)
			{
			}
		}

		/// <summary>
		/// Returns shortened path if path length is greater than lengthToDisplay
		/// </summary>
		/// <param name="filePath">File path to be shortened</param>
		/// <param name="lengthToDisplay">Length for which the path should be shorten</param>
		/// <returns>Returns shortened path if path length is greater than lengthToDisplay</returns>
		public static string GetShortPath( string filePath, int lengthToDisplay)
		{
			// Example: "C:\Projects\Web\Site\Default.aspx" is 33 characters; with lengthToDisplay
			// 25, fileName "\Default.aspx" (13) leaves 12. Three of those go to "...", so the
			// first 9 folder characters are kept, giving "C:\Projec...\Default.aspx", exactly 25
			// long. Paths within the limit come back unchanged.
			if( filePath.Length > 0 && filePath.Length > lengthToDisplay)
			{
				string fileName = "\\" + Path.GetFileName( filePath );
				lengthToDisplay	-= fileName.Length;
				// When the name alone leaves 3 or fewer characters, only the backslash-prefixed
				// file name is returned, which can still be longer than lengthToDisplay.
				if( lengthToDisplay <= 3 )
				{
					return fileName;
				}
				// fileName includes the leading backslash, so removing its length strips the
				// separator along with the name.
				string directory = filePath.Remove( filePath.Length - fileName.Length, fileName.Length);
				directory		= directory.Substring( 0, lengthToDisplay - 3 );
				return directory + "..." + fileName;
			}
			return filePath;
		}

		/// <summary>
		/// Removes the folder even if the folder contains readonly files.
		/// </summary>
		/// <param name="folderPath">folder path to be deleted</param>
		public static void DeleteDirectory( string folderPath )
		{
			// Best-effort delete: files go first through DeleteFile, which clears read-only, then
			// subfolders recurse, then the now-empty folder is removed. A file that cannot be
			// deleted leaves this folder and its parents in place, with no exception.
			if( Directory.Exists(folderPath ) )
			{
				string[]	files		= Directory.GetFiles( folderPath );
				foreach( string file in files )
				{
					try
					{
						DeleteFile(file);
					}
						catch(System.Exception)
					{
					}
				}
				string[]	folders		= Directory.GetDirectories( folderPath );
				foreach( string  folder in folders )
				{				
					DeleteDirectory(folder);
				}
				try
				{
					// Non-recursive Directory.Delete succeeds only if the folder is empty by now;
					// if anything was left behind it throws, and the throw is ignored.
					Directory.Delete(folderPath);
				}
					catch(System.Exception)
				{
				}
			}
		}

		/// <summary>
		/// Removes the folder even if the folder contains readonly files.
		/// </summary>
		/// <param name="folderPath">folder path to be deleted</param>
		public static void DeleteFolder( string folderPath )
		{
			// Unlike DeleteDirectory, this clears read-only on every file in the tree and then
			// deletes everything in one recursive call; failures from Directory.Delete reach the
			// caller. A missing folder is a no-op.
			if( Directory.Exists(folderPath ) )
			{
			RemoveReadOnlyFromDirectory( folderPath );
			Directory.Delete( folderPath, true);                
		}
        }
        
        /// <summary>
        /// Creates a directory if it doesn't exist
        /// </summary>
        public static DirectoryInfo CreateDirectory(string folderPath)
        {
            // Returns a DirectoryInfo only when the folder had to be created; an existing folder
            // yields null, so null does not mean failure.
            return (!Directory.Exists(folderPath)) ? Directory.CreateDirectory(folderPath) : null;
        }

        /// <summary>
        /// Gets the file name from a path
        /// </summary>
        public static string GetFileNameFromPath(string path)
        {
            return Path.GetFileName(path);
        }

        /// <summary>
        /// Given a path it returns the directory part without the filename
        /// </summary>
        public static string GetDirectoryFromFilePath(string path)
        {
            return Path.GetDirectoryName(path);
        }

        /// <summary>
		/// Removes the file even if the file is read only.
		/// </summary>
		/// <param name="filePath">file path to be deleted</param>
		public static void DeleteFile( string filePath )
		{
			// A missing file is a no-op; otherwise read-only is cleared so File.Delete can remove
			// the file, and errors from the delete reach the caller.
			if( File.Exists(filePath ) )
			{
			RemoveReadOnlyFromFile(filePath);
			File.Delete( filePath);                
		}
        }

		/// <summary>
		/// Returns true if dir1 and dir2 are same path.
		/// </summary>
		/// <param name="dir1">directory1</param>
		/// <param name="dir2">directory2</param>
		public static bool DirectoryPathsEqual(string dir1, string dir2)
		{
			// Only case and trailing separators are ignored: "C:\Web\" and "c:\web" are equal, but
			// "c:/web" and "c:\web" are not, and relative or ".." forms are not resolved. Both
			// arguments must be non-null.
			dir1 = dir1.ToLower();			
			dir2 = dir2.ToLower();			
	
			// Trailing '\' and '/' are trimmed one at a time, so "c:\web\/" becomes "c:\web"; a
			// path made only of separators becomes empty.
			while( dir1.Length > 0 && ( dir1[dir1.Length-1] == '\\' || dir1[dir1.Length-1] == '/' ) )
				dir1 = dir1.Remove(dir1.Length-1, 1);

			while( dir2.Length > 0 && ( dir2[dir2.Length-1] == '\\' || dir2[dir2.Length-1] == '/' ) )
				dir2 = dir2.Remove(dir2.Length-1, 1);

			return ( dir1 == dir2);
		}

        /// <summary>
        /// Builds the path from the default values of two registry keys: the assets location
        /// followed directly by the product folder name, then a fixed relative path to the .wsl
        /// file. No separator is added between the two values, so the assets value has to end with
        /// one.
        /// </summary>
        public static string GetAppStylePath()
        {
            string styleSetPath = "";
            string clrFolderName = "";
            clrFolderName = "CLR3x";
            RegistryKey assetsKey = Registry.ClassesRoot.OpenSubKey(@"Infragistics\NetAdvantage\Net\Full\" + clrFolderName + "\\Version11.1\\AssetsLocation");
            RegistryKey productFolerKey = Registry.ClassesRoot.OpenSubKey(@"Infragistics\NetAdvantage\Net\Full\" + clrFolderName + "\\Version11.1\\ProductFolderName");			
            if (assetsKey != null)
            {
                styleSetPath = (string)assetsKey.GetValue("");
                styleSetPath = styleSetPath + productFolerKey.GetValue("");
                styleSetPath = styleSetPath + "\\ASP.NET\\StyleLibraries\\InfragisticsStyleLibrary.wsl";                
            }
            
            // Without the assets key the path stays empty and File.Exists fails. In that case, and
            // when the built path names no file, the user sees a message with the tried path and
            // "" is returned.
            if ( File.Exists(styleSetPath))
                return styleSetPath;

            MessageBox.Show(string.Format(SR.GetString("AS_CommonDocumentsPathNotExist"), styleSetPath));
            return "";
        }

        /// <summary>
        /// The saved path is read only when Load succeeds and is used only if non-empty. Otherwise
        /// the registry lookup runs, which may show a message box and return an empty string.
        /// </summary>
        public static string NetAdvantageInstallDir(Infragistics.Web.UI.DesignerFx.ConfigSettings configSettings)
        {
            string styleSetPath = string.Empty ;
            if (configSettings.Load() && configSettings.DefaultStyleLibraryPath.Length > 0)
            {
                styleSetPath = configSettings.DefaultStyleLibraryPath;
            }
            else
            {
                styleSetPath = FileUtility.GetAppStylePath();
            }
            return styleSetPath;
        }
    }
}

namespace Infragistics.Web.UI.Framework.AppStyling
{
    using System;
    using System.Xml;
    using System.Windows.Forms;
    using EnvDTE;

    /// <summary>
    /// Class to handle initialization of the warning dialog.
    /// </summary>
    public class ImportDefaultStyleSet : Form
    {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Shared settings object: the checkbox writes DisplayStyleSetImportMessage into it on
        /// every change, and this form never saves it.
        /// </summary>
        private Infragistics.Web.UI.DesignerFx.ConfigSettings configSettings;
        private Label label1;
        private Button btnYes;
        private Label lblQuestion;
        private CheckBox checkBox1;


        public ImportDefaultStyleSet(Infragistics.Web.UI.DesignerFx.ConfigSettings configSettings)
        {

            InitializeComponent();
            this.configSettings = configSettings;
            // The checkbox holds the inverse of DisplayStyleSetImportMessage; setting it here can
            // raise CheckedChanged, which writes the same value back.
            checkBox1.Checked = !configSettings.DisplayStyleSetImportMessage;
        }
        
        private void btnYes_Click(object sender, EventArgs e)
        {
            // ShowDialog callers receive Yes. With the control box hidden, this button, which is
            // also the accept button for Enter, is the dialog's way to close.
            DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
             // Inverse mapping: checked means the import message should no longer be displayed.
             configSettings.DisplayStyleSetImportMessage = !checkBox1.Checked;
        }

        /// <summary>
        /// Text, sizes and layout of every control come from the form's resources through
        /// ApplyResources; only names, event handlers and window style are set in code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDefaultStyleSet));
            this.label1 = new System.Windows.Forms.Label();
            this.btnYes = new System.Windows.Forms.Button();
            this.lblQuestion = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // lblQuestion
            // 
            resources.ApplyResources(this.lblQuestion, "lblQuestion");
            this.lblQuestion.Name = "lblQuestion";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // ImportDefaultStyleSet
            // 
            this.AcceptButton = this.btnYes;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.lblQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportDefaultStyleSet";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container when there is one, then lets Form release its
			// controls.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}

			base.Dispose( disposing );
		}
    }
    #region SaveConfigSettings class
    /// <summary>
    /// Holds one XML config document loaded by LoadConfig and edited in memory by
    /// updateConfigSections. It also holds the list of web.config entries that getConfigFilePaths
    /// collects through the solution in applicationObject.
    /// </summary>
    internal class SaveConfigSettings
    {
            private XmlDocument xmlDoc;
            private EnvDTE._DTE applicationObject;
            /// <summary>
            /// One entry per web.config found at the top level of a project; emptied at the start
            /// of each scan.
            /// </summary>
            internal System.Collections.ArrayList ProjectList = new System.Collections.ArrayList () ;
        public bool LoadConfig(string uri)
            {
            XmlTextReader reader = null;
            bool load = true;
            try
            {
                reader = new XmlTextReader(uri);
                // Whitespace nodes are kept in xmlDoc, so the original layout survives if the
                // document is written out again.
                reader.WhitespaceHandling = WhitespaceHandling.All;
                xmlDoc = new XmlDocument();
                xmlDoc.Load(reader);
                reader.Close();
            }
            catch (Exception)
            {
                // A read or parse failure, such as a missing file or malformed XML, yields false
                // instead of an exception. xmlDoc may then be a fresh empty document or one left
                // from an earlier call.
                load = false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }                
            try
            {
                xmlDoc.SelectSingleNode("//infragistics.web");
            }
            catch (Exception)
            {
            }                      
                // The result reflects only whether loading succeeded.
                return load;
            }

        /// <summary>
        /// Makes the configuration element declare the infragistics.web section. It adds
        /// configSections when the lookup found none, then appends a section with name and handler
        /// type unless one with that name exists. A document without a configuration element is
        /// left untouched.
        /// </summary>
        private void updateConfigSections(XmlDocument xmlDoc)
        {
            bool isSection = false;
            bool isInfragisticsSection = false;
            XmlNode configurationNode = this.xmlDoc.SelectSingleNode( "//configuration");
                if (configurationNode == null )
                    return;
            XmlNode configSectionsNode = this.xmlDoc.SelectSingleNode("//configuration/configSections");
            XmlNodeList sectionNodes = xmlDoc.SelectNodes("//configuration/configSections/section");
            if ( configSectionsNode != null && sectionNodes != null)
            {
                isSection = true;
            }            
            if ( sectionNodes != null && sectionNodes.Count > 0)
                foreach( XmlNode sectionNode in sectionNodes)
                {
                    // The name match is exact and case-sensitive.
                    if (sectionNode.Attributes["name"].Value == "infragistics.web")
                    {
                        isInfragisticsSection = true;
                    }
                }
            if (!isSection)
            {
                XmlNode firstNode = null;
                firstNode = configurationNode.FirstChild;
                // configSections must be the first child of configuration, so it goes before the
                // current first child; when configuration has no children, FirstChild is null and
                // InsertBefore appends.
                configSectionsNode = configurationNode.InsertBefore( xmlDoc.CreateElement("", "configSections", ""), firstNode);
            }           
            if (!isInfragisticsSection)
            {   
                XmlNode newSectionNode = null;
                XmlAttribute attr = null;               
                newSectionNode = configSectionsNode.AppendChild(xmlDoc.CreateElement("", "section", ""));
                attr = newSectionNode.Attributes.Append(xmlDoc.CreateAttribute("", "name", ""));
                attr.Value = "infragistics.web";
                attr = newSectionNode.Attributes.Append(xmlDoc.CreateAttribute("", "type", ""));
                // The handler type is written as an assembly-qualified name of the framework's
                // SingleTagSectionHandler.
                attr.Value = "System.Configuration.SingleTagSectionHandler,System, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";               
            }
        }
        
        /// <summary>
        /// Only each project's top-level items are looked at, so a web.config or active document
        /// inside a folder is not found. An item whose first file name matches activeDocument,
        /// ignoring case, marks the pending entry Active. An item named web.config in any letter
        /// case fills in the config path, project name and project folder.
        /// </summary>
        private void getConfigFilePaths(string activeDocument)
        {
            ProjectList.Clear();
            // ProjectItem here is the internal class of this namespace, which takes precedence
            // over the EnvDTE type from the using directive; the EnvDTE type is written out in
            // full.
            ProjectItem item = new ProjectItem(null, null , null);
            if (this.applicationObject.Solution.Projects != null)
            {
                foreach (EnvDTE.Project project in this.applicationObject.Solution.Projects)
                {
                    EnvDTE.ProjectItems projItems = null;
                    projItems = project.ProjectItems;
                    if (projItems != null)
                    {
                        foreach (EnvDTE.ProjectItem projectItem in projItems)
                        {
                            // Reading an item's file name can throw; that skips only the active
                            // check, and the web.config check below still runs.
                            try
                            {
                                if (projectItem.Name != null && projectItem.get_FileNames(0).ToLower() == activeDocument.ToLower())
                                {
                                    item.Active = true;
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                            if (projectItem.Name.ToLower() == "web.config")
                            {
                                item.ConfigPath = projectItem.get_FileNames(0);
                                string filePath = project.FileName;
                                int index = -1;
                                // The folder is the project file path up to its last backslash,
                                // e.g. "C:\Sites\Web\Web.csproj" gives "C:\Sites\Web". Without a
                                // backslash past the first character, the whole path is kept.
                                if ( (index = filePath.LastIndexOf('\\')) > 0 )
                                    filePath = filePath.Substring(0, index);
                                    
                                item.ProjectName = project.Name;
                                item.ProjectPath = filePath;
                                // The entry is added while still pending, so an Active flag set by
                                // a later item of the same project still shows on it.
                                this.ProjectList.Add(item);
                            }
                        }
                    }
                         // A fresh entry starts only after one was filled. Otherwise the same
                         // object, with Active cleared, carries on to the next project.
                         if ( item.ProjectName != null && item.ProjectName.Length > 0 )
                             item = new ProjectItem( null, null, null);
                         else
                             item.Active = false;
                }
            }            
     }
    }
    #endregion // SaveConfigSettings class
    #region ProjectItem class
    /// <summary>
    /// Record of one project's name, folder and web.config path, and whether it holds the active
    /// document.
    /// </summary>
    internal class ProjectItem
    {
    
        private bool active = false;
        private string projectName = "";
        private string projectPath = "";
        private string configPath = "";

        /// <summary>
        /// Values passed here, null included, replace the empty-string defaults of the fields.
        /// </summary>
        internal ProjectItem ( string projectName, string projectPath, string configPath)
        {
            this.projectName = projectName;
            this.projectPath = projectPath;
            this.configPath = configPath;
        }
        
        internal string ProjectName
        {
            get
            {
                return this.projectName;
            }
            set
            {
                this.projectName = value;
            }
        }

        internal string ProjectPath
        {
            get
            {
                return this.projectPath;
            }
            set
            {
                this.projectPath = value;
            }
        }

        internal string ConfigPath
        {
            get
            {
                return this.configPath;
            }
            set
            {
                this.configPath = value;
            }
        }

        internal bool Active
        {
            get
            {
                return this.active;
            }
            set
            {
                this.active = value;
            }
        }
        
        public override string ToString()
        {
            // Anything that shows the item as text shows its project name, or null when none was
            // set.
            return this.ProjectName;
        }
    }
    #endregion // ProjectItem class
}
