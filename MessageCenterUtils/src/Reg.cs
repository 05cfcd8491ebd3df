using System;
using System.Runtime.InteropServices;

using Microsoft.Win32;

namespace MessageCenter.Utils
{
#if COMMON
    [ComVisible(false)]
#endif
    public class Reg
    {
        
        private const String AppPath = @"Software\Northwind Utilities\MessageExport";

        public static RegistryKey GetRegistryKey(RegistryKeyPermissionCheck permission)
        {
            RegistryKey result = Registry.CurrentUser.OpenSubKey(AppPath, permission);
            if (result == null)
            {
                try
                {
                    result = Registry.CurrentUser.CreateSubKey(AppPath);
                }
                catch { }
            }
            return result;
        }

        public static RegistryKey GetHKLMRegistryKey(RegistryKeyPermissionCheck permission)
        {
            return Registry.LocalMachine.OpenSubKey(AppPath, permission );
        }
    }
}
