using System;
using System.IO;
using System.Windows.Forms;
using EvviRex.ObjectReader;
using EvviRex.ObjectWriter;
using EvviRex.TextureObject;
using EvviRex.Utils;

namespace EvviRex.ModelConverterX {
	public class CheckPath {

		public CheckPath() {
		}

		/// <summary>
		/// Fills a tool or simulator path only when the stored file or folder no longer exists, so
		/// a valid user-chosen path is never replaced. When the registry gives nothing, the old
		/// value stays as it is.
		/// </summary>
		public static void CheckPaths() {
			ObjectWriterSettings objWriterSettings = new ObjectWriterSettings();
			TextureSettings txWriterSettings = new TextureSettings();
			FSSetting fsSettings = new FSSetting();

			if (!File.Exists(fsSettings.ModelDefPath)) {
				if (FSXSDKPath != null) {
					fsSettings.ModelDefPath = Path.Combine(FSXSDKPath, "environment kit", "modeling sdk", "bin", "modeldef.xml");
				}
			}

			if (!File.Exists(objWriterSettings.XtoMDLPath)) {
				if (FSXSDKPath != null) {
					objWriterSettings.XtoMDLPath = Path.Combine(FSXSDKPath, "environment kit", "modeling sdk", "FSX_GmaxGamePack", "plugins", "xtomdl.exe");
				}
			}

			if (!File.Exists(objWriterSettings.FSXBGLCompPath)) {
				if (FSXSDKPath != null) {
					objWriterSettings.FSXBGLCompPath = Path.Combine(FSXSDKPath, "environment kit", "bgl compiler sdk", "bglcomp.exe");
				}
			}

			if (!File.Exists(txWriterSettings.ImageToolPath)) {
				if (FSXSDKPath != null) {
					txWriterSettings.ImageToolPath = Path.Combine(FSXSDKPath, "environment kit", "terrain sdk", "imagetool.exe");
				}
			}

			if (!Directory.Exists(fsSettings.FSXPath)) {
				if (FSXPath != null) {
					fsSettings.FSXPath = FSXPath;
				}
			}

			if (!Directory.Exists(fsSettings.FS2004Path)) {
				if (FS2004Path != null) {
					fsSettings.FS2004Path = FS2004Path;
				}
			}

		}

		/// <summary>
		/// Returns null when FSX is not registered under either key.
		/// </summary>
		static string FSXPath {
			get {

				// try to obtain SetupPath for a 64-bit FSX environment
				string fsRootDir = null;
				Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Microsoft Games\Flight Simulator\10.0");
				if (rKey != null && rKey.GetValue("SetupPath") != null) {
					fsRootDir = (string)rKey.GetValue("SetupPath");
				}

				// try to obtain SetupPath for a 32-bit FSX environment
				rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft Games\flight simulator\10.0");
				// Checked after the Wow6432Node key, so a value found here wins over the one read
				// above.
				if (rKey != null && rKey.GetValue("SetupPath") != null) {
					fsRootDir = (string)rKey.GetValue("SetupPath");
				}

				// strip a potential backslash at the end
				if (fsRootDir != null && fsRootDir.EndsWith(@"\")) {
					fsRootDir = fsRootDir.TrimEnd(new char[] { '\\' });
				}

				return fsRootDir;
			}
		}

		/// <summary>
		/// Reads the registry again on every access, and CheckPaths reads it up to four times.
		/// Returns null when none of the four keys holds a value.
		/// </summary>
		static string FSXSDKPath {
			get {

				// try to obtain SetupPath for a 64-bit P3D environment
				string fsRootDir = null;
				Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\LockheedMartin\Prepar3D_SDK");
				if (rKey != null && rKey.GetValue("SetupPath") != null) {
					fsRootDir = (string)rKey.GetValue("SetupPath");
				}

				// try to obtain SetupPath for a 32-bit P3D environment
				rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\LockheedMartin\Prepar3D_SDK");
				if (rKey != null && rKey.GetValue("SetupPath") != null) {
					fsRootDir = (string)rKey.GetValue("SetupPath");
				}

				// try to obtain SdkRootdir for a 64-bit FSX environment
				rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Microsoft Games\Flight Simulator X SDK");
				// Checked after the Prepar3D keys, so an installed FSX SDK root overrides a
				// Prepar3D SDK path whenever both are registered.
				if (rKey != null && rKey.GetValue("SdkRootdir") != null) {
					fsRootDir = (string)rKey.GetValue("SdkRootdir");
				}

				// try to obtain SdkRootdir for a 32-bit FSX environment
				rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft Games\Flight Simulator X SDK");
				if (rKey != null && rKey.GetValue("SdkRootdir") != null) {
					fsRootDir = (string)rKey.GetValue("SdkRootdir");
				}

				// strip a potential backslash at the end
				if (fsRootDir != null && fsRootDir.EndsWith(@"\")) {
					// TrimEnd removes every trailing backslash, so "C:\SDK\\" becomes "C:\SDK".
					// The fixed sub-paths are joined to it later with Path.Combine.
					fsRootDir = fsRootDir.TrimEnd(new char[] { '\\' });
				}

				return fsRootDir;
			}
		}

		/// <summary>
		/// Reads "EXE Path" rather than "SetupPath". The 32-bit key overrides the Wow6432Node key
		/// here as well.
		/// </summary>
		static string FS2004Path {
			get {

				// try to obtain EXE Path for a 64-bit FS2004 environment
				string fsRootDir = null;
				Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Microsoft Games\Flight Simulator\9.0");
				if (rKey != null && rKey.GetValue("EXE Path") != null) {
					fsRootDir = (string)rKey.GetValue("EXE Path");
				}

				// try to obtain EXE Path for a 32-bit FS2004 environment
				rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft Games\flight simulator\9.0");
				if (rKey != null && rKey.GetValue("EXE Path") != null) {
					fsRootDir = (string)rKey.GetValue("EXE Path");
				}

				// strip a potential backslash at the end
				if (fsRootDir != null && fsRootDir.EndsWith(@"\")) {
					fsRootDir = fsRootDir.TrimEnd(new char[] { '\\' });
				}

				return fsRootDir;
			}
		}

	}

	class CommonDialogs {

		public CommonDialogs() {
		}

		public static string SelectFileToImport(AllObjectReader objReader) {
			ModelConverterXSetting mdlXsettings = new ModelConverterXSetting();
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = objReader.GetFilterString();
			// OpenFileDialog's FilterIndex is 1-based, and the stored index is the dialog's own
			// earlier value, so it lines up with the same filter list.
			ofd.FilterIndex = mdlXsettings.LastReaderIndex;
			// Only a file that still exists sets the start folder; otherwise the dialog picks its
			// default.
			if ( File.Exists(mdlXsettings.LastFile) ) {
				ofd.InitialDirectory = Path.GetDirectoryName(mdlXsettings.LastFile);
			}
			if ( ofd.ShowDialog() == DialogResult.OK ) {
				// The format is remembered only when a file is chosen. On cancel the caller gets
				// null and the settings are left unchanged.
				mdlXsettings.LastReaderIndex = ofd.FilterIndex;
				mdlXsettings.Save();
				return ofd.FileName;
			} else {
				return null;
			}
		}
	}

	static class Program {

		/// <summary>
		/// The licence agreement comes first; a declined agreement ends the program. The first
		/// argument is a file to import once the window is up.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			if (!CheckLicense.ValidLicense()) {
				return;
			}
			CheckPath.CheckPaths();
			if (CheckForUpdate.IsUpdateAvailable()) {
				MessageBox.Show("A newer version of ModelConverterX is available", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			Application.Run(new MainWindow(args));
		}
	}

}
