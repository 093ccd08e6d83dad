/*
 * Wraps the kernel32 profile functions to read and write single values and whole sections of the
 * INI file whose path is given at construction.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace WelleTro.ZaldaNix
{
	internal class IniFile
	{
		public string iniFilePath;

		public IniFile(string iniPath)
		{
			iniFilePath = iniPath;
		}

		[DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileString")]
		private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

		public void IniWriteValue(string Section, string Key, string Value)
		{
			WritePrivateProfileString(Section, Key, Value, this.iniFilePath);
		}

		[DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
		private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

		public string IniReadValue(string Section, string Key)
		{
			// Values are read into a 255-character buffer, so longer values come back cut short. A
			// missing key or file yields the empty default.
			var temp = new StringBuilder(255);
			IniFile.GetPrivateProfileString(Section, Key, "", temp, 255, this.iniFilePath);
			return temp.ToString();
		}

		[DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSection")]
		private static extern uint GetPrivateProfileSection(
					string lpAppName,
					IntPtr lpReturnedString,
					uint nSize,
					string lpFileName);

		/// <summary>
		/// Reads out section from the ini
		/// </summary>
		/// <param name="appName">section name</param>
		/// <param name="section">release value</param>
		/// <returns>true on success</returns>
		public bool GetPrivateProfileSection(string appName, out string[] section)
		{
			return GetPrivateProfileSection(appName, this.iniFilePath, out section);
		}

		public static bool GetPrivateProfileSection(string appName, string fileName, out string[] section)
		{
			section = null;

			if (!File.Exists(fileName))
				return false;


			// The API returns the buffer size minus 2 when the section does not fit. That case is
			// treated as failure, like 0 for an empty or missing section.
			uint MAX_BUFFER = 32767;

			IntPtr pReturnedString = System.Runtime.InteropServices.Marshal.AllocCoTaskMem((int)MAX_BUFFER);

			uint bytesReturned = GetPrivateProfileSection(appName, pReturnedString, MAX_BUFFER, fileName);
			if (bytesReturned == MAX_BUFFER - 2 || bytesReturned == 0)
			{
				System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pReturnedString);
				return false;
			}

			// The buffer holds null-terminated key=value strings followed by one extra null, and
			// the count excludes that final null. Dropping one more character avoids an empty last
			// element. For example, "a=1\0b=2\0\0" returns 8, 7 characters are kept, and Split
			// gives ["a=1","b=2"].
			string returnedString = Marshal.PtrToStringAnsi(pReturnedString, (int)bytesReturned - 1);
			section = returnedString.Split('\0');

			System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pReturnedString); //Prevent Memory Leaks

			return true;
		}

		[DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileSection")]
		private static extern bool WritePrivateProfileSection(
				string lpAppName,
				string lpString,
				string lpFileName);
	}
}
