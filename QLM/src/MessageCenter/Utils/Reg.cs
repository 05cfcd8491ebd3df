/*
 * Opens the application's settings registry key. The current-user variant creates the key when it
 * is missing and returns null only if that fails, while the local-machine variant only opens it
 * and returns null when the key is absent.
 */
using Microsoft.Win32;

namespace MessageCenter.Utils
{
	public class Reg
	{
		private const string regKeyPath = @"Software\Zaltenor, LLC\MessageExport";

		public static RegistryKey GetRegistryKey( RegistryKeyPermissionCheck permission )
		{
			RegistryKey rk = null;

			rk = Registry.CurrentUser.OpenSubKey( regKeyPath, permission );
			if( rk == null )
			{
				try
				{
					rk = Registry.CurrentUser.CreateSubKey( regKeyPath );
				}
				catch
				{
				}
			}

			return rk;
		}

		public static RegistryKey GetHKLMRegistryKey( RegistryKeyPermissionCheck permission )
		{
			RegistryKey rk = null;

			rk = Registry.LocalMachine.OpenSubKey( regKeyPath, permission );

			return rk;
		}

	}

}
