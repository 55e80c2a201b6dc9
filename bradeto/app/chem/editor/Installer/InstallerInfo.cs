/*
 * Reads the registered owner and company of an installed product. WinUtils.GetMsiOwnerCompanyInfo
 * is asked first with the product code; if it reports failure, RegOwner and RegCompany are read
 * from the product's machine-wide installer registry key. The outputs start as empty strings and
 * are replaced only by non-empty registry values.
 */
using System;
using Microsoft.Win32;

using bradeto.Lib.Classes.Windows;

namespace bradeto.app.chem.editor.Installer
{
	public class InstallerInfo
	{
		private const string PRODUCTCODE = "{1A73B55A-A4BB-4447-A161-6BEA88458E09}";
		private const string PRODUCTKEY = "490ABFF7EEF119F4F830539406D868BC";
		private const string Root = "Software\\Microsoft\\Windows\\CurrentVersion\\Installer\\UserData\\S-1-5-18\\Products\\{0}\\InstallProperties";
		private const string keyOwner = "RegOwner";
		private const string keyCompany = "RegCompany";

		public static bool GetUserInfo(out string Owner, out string Company)
		{
			Owner = String.Empty;
			Company = String.Empty;
			try {
				if (WinUtils.GetMsiOwnerCompanyInfo(PRODUCTCODE, out Owner, out Company)) {
					return true;
				}
				string keyPath = String.Format(Root, PRODUCTKEY);
				// A missing key returns false, as does any exception, such as a registry value
				// that is not a string failing the cast.
				RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath);
				if (key == null) {
					return false;
				}
				string owner = (string)key.GetValue(keyOwner);
				string company = (string)key.GetValue(keyCompany);
				if (!String.IsNullOrEmpty(owner)) {
					Owner = owner;
				}
				if (!String.IsNullOrEmpty(company)) {
					Company = company;
				}
				// True is returned even when both values were missing or empty, leaving both
				// outputs empty.
				return true;
			}
			catch {
				return false;
			}
		}
	}
}
