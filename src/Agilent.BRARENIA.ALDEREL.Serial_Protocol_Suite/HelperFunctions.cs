/*
 * Reads and writes the product's settings in the Windows registry under one key path held in
 * static state. init switches that path from the analyzer key to the exerciser key, and must run
 * before the other calls for the switch to take effect; passing ANALYZER never switches it back.
 * The help file path, version and release date come from the machine-wide key. The trigger
 * template directory is stored per user and falls back to the machine-wide value.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;


namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// It cannot be instantiated directly; its members are static.
	/// </summary>
	public abstract class HelperFunctions
	{
        public enum CALLER { ANALYZER, EXERCISER };
        const string UNKNOWN_STRING = "Unknown";

        /// <summary>
        /// Defaults to the analyzer key; init may replace it for the whole process.
        /// </summary>
        static string regkeyname = "Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express";

        protected HelperFunctions()
		{ }

        public static void init(CALLER caller)
        {
            if (caller == CALLER.EXERCISER)
                regkeyname = "Software\\Agilent\\Agilent E2960A Protocol Exerciser for PCI Express";
        }

        public static string RegKeyName
        {
            get { return regkeyname; }
        }

        public static string HelpNamespaceGet()
		{
			// Opened for reading; a chosen help file is saved through a writable key below. The
			// key is created when missing.
			RegistryKey key = Registry.LocalMachine.OpenSubKey(regkeyname, false);
			if (key == null)
			{
                key = Registry.LocalMachine.CreateSubKey(regkeyname);
			}
			string helpFile = (string)key.GetValue("HelpFile");
			// A stored path to a file that no longer exists counts as missing and makes the user
			// choose again. If the dialog is cancelled, the stored value, either null or that
			// stale path, is returned.
			if ((helpFile == null) || !File.Exists(helpFile))
			{
				FileDialog dialog = new OpenFileDialog();
				dialog.AddExtension = false;
				dialog.CheckFileExists = true;
				dialog.CheckPathExists = true;
				dialog.DefaultExt = ".chm";
				dialog.Filter = "Compiled Help Files (*.chm)|*.chm|All files (*.*)|*.*";
				dialog.FilterIndex = 0;
				dialog.Title = "Select Help file";
				if (dialog.ShowDialog(Form.ActiveForm) == DialogResult.OK)
				{
					helpFile = dialog.FileName;
					// Only a file the user confirms is stored, by a user allowed to write the
					// machine-wide key; for others it is asked for again next time.
					try
					{
						RegistryKey writableKey = Registry.LocalMachine.OpenSubKey(regkeyname, true);
						writableKey.SetValue("HelpFile", helpFile);
						writableKey.Close();
					}
					catch (System.Security.SecurityException)
					{
					}
					catch (UnauthorizedAccessException)
					{
					}
				}
				else 
				{
					MessageBox.Show(Form.ActiveForm, "No Help will be available!");
				}
			}
			key.Close();
			return helpFile;
		}

		public static string VersionGet()
		{
			// Returns "Unknown" when the key or the value is missing; a value of another registry
			// type makes the string cast throw.
			string version = UNKNOWN_STRING;
			RegistryKey key = null;
			try
			{
				key = Registry.LocalMachine.OpenSubKey(regkeyname, false);
				if (key == null)
				{
					return UNKNOWN_STRING;
				}
				version = (string) key.GetValue("Version");
				if (version == null)
				{
					return UNKNOWN_STRING;
				}
				return version;
			}
			finally
			{
				if (key != null) key.Close();
			}
		}

		public static string ReleaseDateGet()
		{
			string releaseDate = UNKNOWN_STRING;
			RegistryKey key = null;
			try
			{
				key = Registry.LocalMachine.OpenSubKey(regkeyname, false);
				if (key == null)
				{
					return UNKNOWN_STRING;
				}
				releaseDate = (string) key.GetValue("Date");
				if (releaseDate == null)
				{
					return UNKNOWN_STRING;
				}
				return releaseDate;
			}
			finally
			{
				if (key != null) key.Close();
			}
		}

		public static string AnalyzerTriggerTemplateDirectoryGet()
		{
			string triggerTemplateDirectory = null;
			RegistryKey key = null;
			try
			{
				// The per-user value wins; only when it is absent is the machine-wide value read,
				// and null is returned when neither exists.
				key = Registry.CurrentUser.OpenSubKey(regkeyname, true);
				if (key == null)
				{
					triggerTemplateDirectory = null;
				}
				else 
				{
					triggerTemplateDirectory = (string) key.GetValue("TriggerConfigurationDirectory");
				}
				if (triggerTemplateDirectory == null)
				{
					key = Registry.LocalMachine.OpenSubKey(regkeyname, false);
					if (key == null)
					{
						return null;
					}
					triggerTemplateDirectory = (string) key.GetValue("TriggerConfigurationDirectory");
				}
				return triggerTemplateDirectory;
			}
			finally
			{
				if (key != null) key.Close();
			}
		}

		public static void AnalyzerTriggerTemplateDirectorySet(string conditionDir)
		{
			RegistryKey key = null;
			try
			{
				// CreateSubKey opens the per-user key, creating it if needed, so the stored
				// directory overrides the machine-wide one in AnalyzerTriggerTemplateDirectoryGet.
				key = Registry.CurrentUser.CreateSubKey(regkeyname);
				if (key == null) 
				{
					return;
				}
				key.SetValue("TriggerConfigurationDirectory", conditionDir);
			}
			finally 
			{
				if (key != null) key.Close();
			}
		}
	}
}
