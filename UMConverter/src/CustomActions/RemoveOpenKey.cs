/*
 * Installer custom action that runs when the product is uninstalled and cleans Excel registry
 * entries under the current user. For each listed Office version it deletes Excel Options values
 * whose name contains "OPEN" and whose data mentions the add-in loader dll. It then deletes the
 * add-in's key under Excel AddIns. Registry errors are caught and swallowed, so cleanup can never
 * abort the uninstall.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Configuration.Install;
using System.Collections;
using Microsoft.Win32;

namespace UMConverter.CustomActions
{
	[RunInstaller(true)]
	public class RemoveOpenKey : System.Configuration.Install.Installer
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		public RemoveOpenKey()
		{
			InitializeComponent();
        }

		#region overriden methods
		/// <summary>
		/// The base uninstall runs first, and then the registry cleanup. Each RemoveKey call stands
		/// alone, so a version that is not installed just finds no key and is skipped.
		/// </summary>
		public override void Uninstall(IDictionary savedState)
		{
			base.Uninstall (savedState);
			//remove the open keys also after uninstall
			this.RemoveKey("9.0");
			this.RemoveKey("10.0");
			this.RemoveKey("11.0");
			this.RemoveKey("12.0");

			this.RemoveCOMAddinKey();
		}
		#endregion //overriden methods

		#region private methods

		private void RemoveCOMAddinKey()
		{
			try
			{
                // The key is opened writable, which DeleteSubKeyTree needs. If the subkey is
                // missing, DeleteSubKeyTree throws, and the empty catch absorbs it.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Excel\AddIns", true))
					if(key != null)
						key.DeleteSubKeyTree("UMConverter.UMCCOMModule");
			}
			catch{}
		}

		private void RemoveKey(string version)
		{
			try
			{
				// For example, version "12.0" gives SOFTWARE\MICROSOFT\OFFICE\12.0\EXCEL.
				string sSubKey = "SOFTWARE\\MICROSOFT\\OFFICE\\" + version + "\\EXCEL";
				RegistryKey key = Registry.CurrentUser.OpenSubKey(sSubKey,true);
				if(key != null)
				{
					string[] valNames;
					string sValue;
					RegistryKey optionsKey = key.OpenSubKey("Options", true);
					if(optionsKey != null)
					{
						// valNames is a snapshot array taken before the loop, so deleting values
						// inside the loop does not disturb the iteration.
						valNames = optionsKey.GetValueNames();
						if(valNames != null)
						{
							for(int i = 0; i < valNames.Length; i++)
							{
								sValue = optionsKey.GetValue(valNames[i]).ToString();
								// Both tests must pass. The name match is case-sensitive, and the
								// data must mention the loader dll, so other OPEN entries that
								// load other add-ins are kept.
								if (valNames[i].IndexOf("OPEN") >= 0 && sValue.IndexOf(@"adxloader.UMConverter.dll") >= 0)
								{
									optionsKey.DeleteValue(valNames[i]);
								}
							}
						}
						optionsKey.Close();
					}
					key.Close();
				}
			}
			catch(System.Exception ex)
			{
				// The failure is only written to debug output and is not rethrown.
				System.Diagnostics.Debug.WriteLine("RemoveOpenKey :" + ex.Message);
			}
		}
		#endregion //private methods

	}
}
