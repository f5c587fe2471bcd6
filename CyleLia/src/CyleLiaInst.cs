/*
 * Installs the background Windows service and, once the install is committed, publishes the web
 * application on IIS. Install first stops and deletes any service with the configured name; the
 * base installer then registers the service under LocalSystem with automatic start. The Committed
 * handler takes the install folder and virtual name from the assembly's config (multiple-instance
 * mode) or from the registry, and stores them in PhysicalPath and VirtualAppName. It then sets up
 * the virtual directory and application pool, creates shortcuts, grants folder rights and may
 * launch DBTool, guarding each step so one failure doesn't stop the next, and finally starts the
 * service. Warnings go to InstallLog.txt through LogInfo.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Configuration;
using System.Configuration.Install;
using System.Collections.Generic;
using System.ServiceProcess;

using System.EnterpriseServices.Internal;
using System.Security.Policy;
using System.Security.AccessControl;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Reflection;
using System.IO;
using System.DirectoryServices;
using System.Linq;

namespace CyleLia {
	/// <summary>
	/// RunInstaller(true) lets installutil and setup custom actions find this installer by
	/// reflection, which is how Install and the Committed handler get called.
	/// </summary>
	[RunInstaller(true)]
	public class CyleLiaInst : Installer {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;

		private System.ServiceProcess.ServiceInstaller serviceInstaller1;
		/// <summary>
		/// The Committed handler overwrites this before any setup method runs, so the initializer
		/// only matters if a method is called some other way.
		/// </summary>
		public string VirtualAppName = "PriteTix";
		/// <summary>
		/// Set by the Committed handler, always with a trailing backslash; LaunchDBTool appends
		/// "DBTool\\" directly and CreateShortCut strips the last backslash, so both depend on it.
		/// </summary>
		public string PhysicalPath = "";
		// The application pool the install creates; the install folder's rights go to its identity.
		private const string strPoolName = "PriteTixAppPool";

		public CyleLiaInst() {
			// This call is required by the Designer.
			InitializeComponent();
		}

		public void SetPhysicalPath() {
			string path = PhysicalPath;
			string strVirName = VirtualAppName;
			string parentPath;

			//Delete exist one first
			IISVirtualRoot virRoot = new IISVirtualRoot();
			try {
				// Removes any earlier virtual root of the same name so the creation below starts
				// from a clean state; if the root doesn't exist the call throws, and that is
				// ignored.
				virRoot.Delete("IIS://LocalHost/W3svc/1/Root", "C:\\Inetpub\\wwwroot\\" + strVirName, strVirName, out parentPath);
			} catch {
			}

			//------------------ Create Virtual Directory
			try {
				// ADSI path into the IIS metabase for site 1's root; the child takes the root's
				// own schema class, so it is created as the same kind of node.
				DirectoryEntry de = new DirectoryEntry("IIS://" + System.Environment.MachineName + "/W3SVC/1/Root");
				object[] p = new object[] { 0 };

				DirectoryEntry o = de.Children.Add(strVirName, de.SchemaClassName.ToString());
				// Turns the new node into an application; this must run before the property
				// writes, which are all saved together by CommitChanges at the end of the block.
				o.Invoke("AppCreate2", p);
				o.Properties["Path"].Value = path;

				//enables read permissions
				o.Properties["AccessRead"][0] = true;
				o.Properties["AccessWrite"][0] = true;
				o.Properties["AccessScript"][0] = true;
				o.Properties["EnableDirBrowsing"][0] = false;
				o.Properties["EnableDefaultDoc"][0] = true;
				o.Properties["DefaultDoc"][0] = "Login.aspx";
				o.Properties["AppFriendlyName"][0] = "PriteTix";
				o.Properties["AppIsolated"][0] = "2";
				o.Properties["AccessFlags"][0] = 513;
				o.Properties["AuthFlags"][0] = 5;
				o.CommitChanges();
			} catch (Exception ex) {
				LogInfo("Warning: Failed to create Virtual Directory using DirectoryEntry. Detail:" + ex.Message);
				// Fallback when the ADSI route fails, which creates the root through the
				// IISVirtualRoot helper instead.
				virRoot.Create("IIS://LocalHost/W3svc/1/Root", path, strVirName, out parentPath);
			}

			//------------------ Create Application Pool
			string iisObjectPath = "IIS://Localhost/W3SVC/AppPools";
			// Delete exist one first
			try {
				DirectoryEntry appPools = new DirectoryEntry(iisObjectPath);

				foreach (DirectoryEntry appPool in appPools.Children) {
					// Pool names are compared case-insensitively; only the first match is deleted
					// before the loop stops.
					if (strPoolName.Equals(appPool.Name, StringComparison.OrdinalIgnoreCase)) {
						appPool.DeleteTree();
						break;
					}
				}
			} catch (Exception) {
			}

			try {
				DirectoryEntry appPools = new DirectoryEntry(iisObjectPath);

				DirectoryEntry newAppPool = appPools.Children.Add(strPoolName, "IIsApplicationPool");
				// The pool is committed once before its properties are set so it exists in the
				// metabase; if the property write then fails, the pool remains with default
				// settings and only a warning is logged.
				newAppPool.CommitChanges();

				// Set the process to USE x86 application
				try {
					newAppPool.Properties["managedRuntimeVersion"].Value = "v4.0";
					newAppPool.Properties["Enable32BitAppOnWin64"].Value = "true";

					newAppPool.CommitChanges();
				} catch (Exception ex) {
					LogInfo("Warning: Failed to set Application Pool Version using DirectoryEntry. Detail:" + ex.Message);
				}
			} catch (Exception ex) {
				LogInfo("Warning: Failed to create Application Pool using DirectoryEntry. Detail:" + ex.Message);
			}

			//------------------ Create Application
			try {
				iisObjectPath = "IIS://Localhost/W3SVC/1/Root/" + strVirName;
				DirectoryEntry vDir = new DirectoryEntry(iisObjectPath);

				// AppCreate3 is called only when the node at this path is a virtual directory;
				// this binds the application to the pool created above.
				if (vDir.SchemaClassName.ToString().EndsWith("VirtualDir")) {
					object[] p = new object[] { 0, strPoolName, true };
					vDir.Invoke("AppCreate3", p);

					vDir.Properties["AppIsolated"][0] = "2";
				}
			} catch (Exception ex) {
				LogInfo("Warning: Failed to assign Application Pool using DirectoryEntry. Detail:" + ex.Message);
			}

			//------------------ Register ASP.NET
			try {
				String strRunTimeDir = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory();

				// aspnet_regiis comes from the folder of the runtime the installer itself runs on,
				// and -s registers that ASP.NET version for this one virtual path only.
				Process proc = new Process {
					StartInfo = { FileName = strRunTimeDir + "ASPNET_REGIIS.exe", Arguments = " -s W3SVC/1/ROOT/" + strVirName, CreateNoWindow = true }
				};

				proc.Start();
				// Waits at most 60 seconds; on timeout only a warning is logged and the process is
				// left running.
				if (!proc.WaitForExit(60000)) {
					LogInfo("Warning: ASPNET_REGIIS hasn't finished.");
				}

			} catch (Exception ex) {
				LogInfo("Warning: Failed to Run ASPNET_REGIIS to reset .NET version using DirectoryEntry. Detail:" + ex.Message);
			}
		}

		public void CreateShortCut() {
			string path = PhysicalPath;
			string strVirName = VirtualAppName;
			//create shotcut in desktop

			try {
				// File.Open with FileMode.Create overwrites an existing shortcut of the same name.
				StreamWriter shortCut = new StreamWriter(File.Open(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\Renralio ServiceDesk.url", FileMode.Create, FileAccess.Write));
				shortCut.WriteLine("[InternetShortcut]");
				shortCut.WriteLine("URL=http://" + Environment.MachineName + "/" + strVirName + "/Login.aspx?brand=");
				// PhysicalPath ends in a backslash, so this cuts only that final backslash, e.g.
				// "C:\Inetpub\wwwroot\App\" gives "C:\Inetpub\wwwroot\App" and the icon path
				// becomes "C:\Inetpub\wwwroot\App\Application_Images\Custom\LSD_Icon_72x72.ico". A
				// path with no backslash makes Substring throw, which the catch logs.
				shortCut.WriteLine("IconFile=" + path.Substring(0, path.LastIndexOf("\\")) + "\\Application_Images\\Custom\\LSD_Icon_72x72.ico");
				shortCut.WriteLine("HotKey=0");
				shortCut.WriteLine("IconIndex=0");
				shortCut.WriteLine("IDList=[{000214A0-0000-0000-C000-000000000046}]");
				shortCut.WriteLine("Prop3=19,2");
				shortCut.Flush();
				shortCut.Close();
			} catch (Exception ex) {
				LogInfo("Warning: Failed to create Desktop shortcut. Detail:" + ex.Message);
			}

			//create short cut in program list
			try {
				string strAllPtr = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
				string[] arrPtr = strAllPtr.Split('\\');
				// Replaces the third-from-last segment, the user folder, to reach the shared Start
				// Menu. For example "C:\Documents and Settings\x\Start Menu\Programs" becomes
				// "C:\Documents and Settings\All Users\Start Menu\Programs\" after the loop below.
				arrPtr[arrPtr.Length - 3] = "All Users";

				string strAllPath = "";
				foreach (string strT in arrPtr) {
					strAllPath += strT + "\\";
				}
				if (!strAllPtr.EndsWith("\\")) {
					strAllPtr += "\\";
				}

				// The shared folder is used only if it exists; otherwise the current user's
				// Programs folder is kept.
				if (Directory.Exists(strAllPath)) {
					strAllPtr = strAllPath;
				}

				// File.Open does not create directories, so the vendor subfolder under Programs
				// must already exist; otherwise the exception is caught and logged as a warning.
				StreamWriter shortCut2 = new StreamWriter(File.Open(strAllPtr + "Renralio Technology" + "\\" + "Renralio ServiceDesk" + "\\" + "Renralio ServiceDesk.url", FileMode.Create, FileAccess.Write));
				shortCut2.WriteLine("[InternetShortcut]");
				shortCut2.WriteLine("URL=http://" + Environment.MachineName + "/" + strVirName + "/Login.aspx?brand=");
				shortCut2.WriteLine("IconFile=" + path.Substring(0, path.LastIndexOf("\\")) + "\\Application_Images\\Custom\\LSD_Icon_72x72.ico");
				shortCut2.WriteLine("HotKey=0");
				shortCut2.WriteLine("IconIndex=0");
				shortCut2.WriteLine("IDList=[{000214A0-0000-0000-C000-000000000046}]");
				shortCut2.WriteLine("Prop3=19,2");
				shortCut2.Flush();
				shortCut2.Close();
			} catch (Exception ex) {
				LogInfo("Warning: Failed to create Program shortcut. Detail:" + ex.Message);
			}
		}

		public void SetPerm() {
			string path = PhysicalPath;
			string strVirName = VirtualAppName;
			//AddAccessRule for "Network Service", which is running the application pool
			try {
				// Each grant has its own try block, so an account name that doesn't resolve on
				// this machine only logs a warning and the remaining grants still run.
				AddFileSecurity(path, "Network Service", FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, AccessControlType.Allow);
			} catch (Exception ex) {
				LogInfo("Warning: Failed to grant folder permission to Network Service. Detail:" + ex.Message);
			}

			//AddAccessRule for "ASPNET"
			try {
				AddFileSecurity(path, "ASPNET", FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, AccessControlType.Allow);
			} catch (Exception ex) {
				LogInfo("Warning: Failed to grant folder permission to ASPNET. Detail:" + ex.Message);
			}

			//AddAccessRule for "user", which is running the service
			try {
				AddFileSecurity(path, "System", FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, AccessControlType.Allow);
			} catch (Exception ex) {
				LogInfo("Warning: Failed to grant folder permission to SYSTEM. Detail:" + ex.Message);
			}

			try {
				AddFileSecurity(path, "Service", FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, AccessControlType.Allow);
			} catch (Exception ex) {
				LogInfo("Warning: Failed to grant folder permission to Service. Detail:" + ex.Message);
			}

			try {
				AddFileSecurity(path, "Service", FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, AccessControlType.Allow);
			} catch (Exception ex) {
				LogInfo("Warning: Failed to grant folder permission to Service. Detail:" + ex.Message);
			}

			try {
				AddFileSecurity(path, strVirName, FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, AccessControlType.Allow);
			} catch (Exception ex) {
				LogInfo("Information: Failed to grant folder permission to ApplicationPoolIdentity. This is for IIS 7 and above. Detail:" + ex.Message);
			}

			try {
				// Grants rights to the virtual account of the pool created in SetPhysicalPath,
				// named "IIS AppPool\" plus the pool name.
				AddFileSecurity(path, "IIS AppPool\\" + strPoolName, FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, AccessControlType.Allow);
			} catch (Exception ex) {
				LogInfo("Information: Failed to grant folder permission to ApplicationPoolIdentity. This is for IIS 7 and above. Detail:" + ex.Message);
			}
		}

		public void LaunchDBTool() {
			try {
				Process proc = new Process {
					StartInfo = { FileName = PhysicalPath + "DBTool\\DBTool.exe", WorkingDirectory = PhysicalPath + "DBTool", Arguments = "", CreateNoWindow = false }
				};

				proc.Start();
				// Waits up to two minutes; after a timeout the tool keeps running and the
				// installer continues.
				if (!proc.WaitForExit(120000)) {
					LogInfo("Warning: DBTool time out.");
				}
			} catch (Exception ex) {
				LogInfo("Warning: Failed to Launch DB Tool. Detail:" + ex.Message);
			}
		}

		/// <summary>
		/// Reads only the access (DACL) section, adds the rule and writes the section back, so
		/// existing entries stay in place. With ObjectInherit and ContainerInherit and no
		/// propagation flags, the rule applies to the folder, its subfolders and its files.
		/// </summary>
		public static void AddFileSecurity(string strFolderName, string account, FileSystemRights rights, InheritanceFlags inherit, AccessControlType controlType) {
			DirectoryInfo di = new DirectoryInfo(strFolderName);
			DirectorySecurity ds = di.GetAccessControl(AccessControlSections.Access);

			FileSystemAccessRule fsarule = new FileSystemAccessRule(account, rights, inherit, PropagationFlags.None, controlType);
			ds.AddAccessRule(fsarule);

			di.SetAccessControl(ds);
		}

		private void serviceProcessInstaller1_Committed(object sender, InstallEventArgs e) {
			string path = "";
			string strVirName = "";

			//If there are multiple
			if (GetConfigurationValue("MultipleInstance") == "true") {
				path = GetConfigurationValue("AppPath");
				strVirName = GetConfigurationValue("AppName");
			}
			//If is the only one
			else {
				RegistryKey localKey = Registry.LocalMachine;
				RegistryKey hkSubKey = localKey.OpenSubKey(@"SOFTWARE\Renralio Technology, Inc.\Layton ServiceDesk", true);
				if (hkSubKey == null) {
					// Falls back to the 32-bit registry view on 64-bit Windows; if neither key
					// exists the handler returns without touching IIS or the service.
					hkSubKey = localKey.OpenSubKey(@"SOFTWARE\Wow6432Node\Renralio Technology, Inc.\Layton ServiceDesk", true);
				}

				if (hkSubKey == null)
					return;

				// Key path could be like "C:\Inetpub\wwwroot\PriteTix", do a null checking
				path = hkSubKey.GetValue("Path", "").ToString();
				strVirName = hkSubKey.GetValue("AppName", "PriteTix").ToString();
			}

			if (!path.EndsWith("\\")) {
				path += "\\";
			}
			PhysicalPath = path;
			VirtualAppName = strVirName;

			LogInfo("Start setting the Virtual Directory");

			try {
				SetPhysicalPath();
			} catch {
			}

			try {
				CreateShortCut();
			} catch {
			}

			try {
				SetPerm();
			} catch {
			}

			//If this is just the only one, no need to run DBTool, as it must be set up already.
			if (GetConfigurationValue("MultipleInstance") != "true") {
				try {
					LaunchDBTool();
				} catch {
				}
			}

			string srName = "PriteTix";
			if (GetConfigurationValue("MultipleInstance") == "true") {
				// Uses the same config key as InitializeComponent, so the service started here is
				// the one that was just installed.
				srName = serviceInstaller1.ServiceName = GetConfigurationValue("ServiceName");
			}

			// Unlike the steps above, this call is not wrapped, so a missing service or a failed
			// start raises out of the Committed event.
			ServiceController controller = new ServiceController(srName);
			if (controller.Status != ServiceControllerStatus.Running) {
				controller.Start();
			}

			LogInfo("Finish setting the Virtual Directory");
		}

		private void serviceProcessInstaller1_AfterInstall(object sender, InstallEventArgs e) {
		}

		public static void LogInfo(string strMsg) {
			// A relative file name, so the log is written to the process's current directory; each
			// call appends a separator line, a timestamp, the message and a blank line.
			StreamWriter sw = new StreamWriter("InstallLog.txt", true);

			sw.WriteLine(@"*********************************************************************************************");
			sw.WriteLine(DateTime.Now.ToString());
			sw.WriteLine(strMsg);
			sw.WriteLine("");
			sw.Flush();
			sw.Close();
		}

		#region Override System.Configuration.Install.Installer

		public override void Install(IDictionary stateSaver) {
			// Removes any existing service of the same name first, so base.Install does not find a
			// service already registered under that name.
			RemoveServices();
			base.Install(stateSaver);
		}

		public override void Uninstall(IDictionary savedState) {
			base.Uninstall(savedState);
		}

		public override void Rollback(IDictionary savedState) {
			base.Rollback(savedState);
		}

		private void RemoveServices() {
			var command = string.Empty;
			var serviceController = ServiceController.GetServices();
			// Compares names exactly and case-sensitively; if no match is found, nothing is
			// stopped or deleted.
			var serviceControllersCount = serviceController.Where(x => x.ServiceName.Equals(serviceInstaller1.ServiceName)).Count();
			if (serviceControllersCount <= 0)
				return;

			string serviceName = serviceInstaller1.ServiceName;
			// Only word characters, spaces, dots and hyphens may appear before the name is placed
			// inside quotes on a cmd line; any other name skips removal.
			if (!Regex.IsMatch(serviceName, @"^[\w .\-]+$"))
				return;

			command = "net stop \"" + serviceName + "\"";
			ExecuteCommandSync(command);
			command = "sc.exe delete \"" + serviceName + "\"";
			ExecuteCommandSync(command);
		}

		public void ExecuteCommandSync(Object command) {
			try {
				if (command == null)
					return;

				// Runs through "cmd /c" with output redirected; reading stdout to the end blocks
				// until the command closes it, which makes the call wait for net stop or sc.exe to
				// finish. Any failure is swallowed.
				ProcessStartInfo _startInfo = new ProcessStartInfo("cmd", string.Concat("/c ", command));

				_startInfo.RedirectStandardOutput = true;
				_startInfo.UseShellExecute = false;
				_startInfo.CreateNoWindow = true;
				var _process = new Process { StartInfo = _startInfo };
				_process.Start();
				_process.StandardOutput.ReadToEnd();
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// A missing key returns "PriteTix" rather than empty, so a MultipleInstance check on an
		/// absent key compares "PriteTix" to "true" and reads as false.
		/// </summary>
		private string GetConfigurationValue(string key) {
			string fullpath = System.Reflection.Assembly.GetAssembly(typeof(CyleLiaInst)).Location;

			// OpenExeConfiguration on a path loads that file name plus ".config", next to the
			// installer assembly, and it is reopened on every call.
			Configuration configuration = ConfigurationManager.OpenExeConfiguration(fullpath);
			string value = string.Empty;
			if (configuration.AppSettings.Settings[key] != null) {
				value = configuration.AppSettings.Settings[key].Value;
			} else {
				return "PriteTix";
			}

			return value;
		}

		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
			this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
			// 
			// serviceProcessInstaller1
			// 
			this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
			this.serviceProcessInstaller1.Password = null;
			this.serviceProcessInstaller1.Username = null;
			this.serviceProcessInstaller1.Committed += new System.Configuration.Install.InstallEventHandler(this.serviceProcessInstaller1_Committed);
			this.serviceProcessInstaller1.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.serviceProcessInstaller1_AfterInstall);
			// 
			// serviceInstaller1
			// 
			this.serviceInstaller1.Description = "Background process for Renralio ServiceDesk";
			string strServiceName = "PriteTix";
			if (GetConfigurationValue("MultipleInstance") == "true") {
				strServiceName = serviceInstaller1.ServiceName = GetConfigurationValue("ServiceName");
			}
			this.serviceInstaller1.DisplayName = strServiceName;
			this.serviceInstaller1.ServiceName = strServiceName;
			this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
			// 
			// Installer1
			// 
			this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

		}

		#endregion

	}
}
