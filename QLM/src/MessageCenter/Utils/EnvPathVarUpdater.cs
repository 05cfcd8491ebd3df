/*
 * Finds the vendor folder under Common Files and appends it to the current process's PATH.
 * GetCommonFolder probes candidate Program Files locations until one holds the folder, and Do
 * extends PATH only when a folder was found.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using Microsoft.Win32;

namespace MessageCenter.Utils
{
	// Update PATH on MS Windows
	[System.Runtime.InteropServices.ComVisible(false)]
	public class EnvPathVarUpdater
	{
		/// <summary>
		/// Returns the "Zaltenor, LLC" folder under Common Files, or null if none exists. A 64-bit
		/// process tries the common program files folder, then %ProgramW6432%, then Program Files;
		/// a 32-bit one starts with %ProgramFiles(x86)%.
		/// </summary>
		public static string GetCommonFolder()
		{
			string programFiles = null;
			string commonFiles = null;
			string companyFolder = null;

			string foundFolder = null;

			// Each later probe runs only while foundFolder is still empty, so the first existing
			// folder wins.
			if( Zaltenor.Utils.WOWDetect.Is64BitProcess )
			{
				commonFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
				companyFolder = Path.Combine(commonFiles, "Zaltenor, LLC");
				if( Directory.Exists(companyFolder) )
				{
					foundFolder = companyFolder;
				}

				if( String.IsNullOrEmpty(foundFolder) )
				{
					// This variable names the 64-bit Program Files folder and can be unset, which
					// is why it is checked for null and existence.
					programFiles = Environment.GetEnvironmentVariable("ProgramW6432");
					if( !String.IsNullOrEmpty(programFiles) && Directory.Exists(programFiles) )
					{
						commonFiles = Path.Combine(programFiles, "Common Files");
						if( Directory.Exists(commonFiles) )
						{
							companyFolder = Path.Combine(commonFiles, "Zaltenor, LLC");
							if( Directory.Exists(companyFolder) )
							{
								foundFolder = companyFolder;
							}
						}
					}
				}

				if( String.IsNullOrEmpty(foundFolder) )
				{
					programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
					if( Directory.Exists(programFiles) )
					{
						commonFiles = Path.Combine(programFiles, "Common Files");
						if( Directory.Exists(commonFiles) )
						{
							companyFolder = Path.Combine(commonFiles, "Zaltenor, LLC");
							if( Directory.Exists(companyFolder) )
							{
								foundFolder = companyFolder;
							}
						}
					}
				}
			}
			else
			{
				// This variable exists only on 64-bit Windows; on 32-bit Windows the probe is
				// skipped and the later ones decide.
				programFiles = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
				if( !String.IsNullOrEmpty(programFiles) && Directory.Exists(programFiles) )
				{
					commonFiles = Path.Combine(programFiles, "Common Files");
					if( Directory.Exists(commonFiles) )
					{
						companyFolder = Path.Combine(commonFiles, "Zaltenor, LLC");
						if( Directory.Exists(companyFolder) )
						{
							foundFolder = companyFolder;
						}
					}
				}

				if( String.IsNullOrEmpty(foundFolder) )
				{
					commonFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
					companyFolder = Path.Combine(commonFiles, "Zaltenor, LLC");
					if( Directory.Exists(companyFolder) )
					{
						foundFolder = companyFolder;
					}
				}

				if( String.IsNullOrEmpty(foundFolder) )
				{
					programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
					if( Directory.Exists(programFiles) )
					{
						commonFiles = Path.Combine(programFiles, "Common Files");
						if( Directory.Exists(commonFiles) )
						{
							companyFolder = Path.Combine(commonFiles, "Zaltenor, LLC");
							if( Directory.Exists(companyFolder) )
							{
								foundFolder = companyFolder;
							}
						}
					}
				}

			}

			// Null when no candidate folder exists.
			return foundFolder;
		}

		public static void Do()
		{
			string commonFolder = GetCommonFolder();
			if( !String.IsNullOrEmpty(commonFolder) && Directory.Exists(commonFolder) )
			{
				// The two-argument SetEnvironmentVariable changes only this process's environment,
				// not the stored user or machine PATH. Each call appends again, so two calls list
				// the folder twice, and a null PATH becomes ";" followed by the folder.
				string path = Environment.GetEnvironmentVariable("PATH");
				path = path + ";" + commonFolder;
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}

	}

}
