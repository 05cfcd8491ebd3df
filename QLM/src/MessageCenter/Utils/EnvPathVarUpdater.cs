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
			string p = null;
			string cf = null;
			string ecf = null;

			string fecf = null;

			if( Zaltenor.Utils.WOWDetect.Is64BitProcess )
			{
				cf = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
				ecf = Path.Combine(cf, "Zaltenor, LLC");
				if( Directory.Exists(ecf) )
				{
					fecf = ecf;
				}

				if( String.IsNullOrEmpty(fecf) )
				{
					p = Environment.GetEnvironmentVariable("ProgramW6432");
					if( !String.IsNullOrEmpty(p) && Directory.Exists(p) )
					{
						cf = Path.Combine(p, "Common Files");
						if( Directory.Exists(cf) )
						{
							ecf = Path.Combine(cf, "Zaltenor, LLC");
							if( Directory.Exists(ecf) )
							{
								fecf = ecf;
							}
						}
					}
				}

				if( String.IsNullOrEmpty(fecf) )
				{
					p = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
					if( Directory.Exists(p) )
					{
						cf = Path.Combine(p, "Common Files");
						if( Directory.Exists(cf) )
						{
							ecf = Path.Combine(cf, "Zaltenor, LLC");
							if( Directory.Exists(ecf) )
							{
								fecf = ecf;
							}
						}
					}
				}
			}
			else
			{
				// ProgramFiles(x86) exists only on 64-bit Windows, so on 32-bit Windows the later
				// fallbacks apply.
				p = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
				if( !String.IsNullOrEmpty(p) && Directory.Exists(p) )
				{
					cf = Path.Combine(p, "Common Files");
					if( Directory.Exists(cf) )
					{
						ecf = Path.Combine(cf, "Zaltenor, LLC");
						if( Directory.Exists(ecf) )
						{
							fecf = ecf;
						}
					}
				}

				if( String.IsNullOrEmpty(fecf) )
				{
					cf = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
					ecf = Path.Combine(cf, "Zaltenor, LLC");
					if( Directory.Exists(ecf) )
					{
						fecf = ecf;
					}
				}

				if( String.IsNullOrEmpty(fecf) )
				{
					p = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
					if( Directory.Exists(p) )
					{
						cf = Path.Combine(p, "Common Files");
						if( Directory.Exists(cf) )
						{
							ecf = Path.Combine(cf, "Zaltenor, LLC");
							if( Directory.Exists(ecf) )
							{
								fecf = ecf;
							}
						}
					}
				}

			}

			return fecf;
		}

		/// <summary>
		/// Appends the common folder to this process's PATH only. Each call appends again, so
		/// repeated calls add duplicates.
		/// </summary>
		public static void Do()
		{
			string ecf = GetCommonFolder();
			if( !String.IsNullOrEmpty(ecf) && Directory.Exists(ecf) )
			{
				string path = Environment.GetEnvironmentVariable("PATH");
				path = path + ";" + ecf;
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}

	}

}
