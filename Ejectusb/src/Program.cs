/*
 * Checks that the current user is in the Administrators or System Operators role and, if so,
 * starts devcon.exe elevated to remove devices matching a USB hardware-ID pattern. It reports
 * NO_ADMIN or OK on stdout and errors on stderr, and Main returns the ResultState as the exit
 * code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;

namespace Eject_usb
{
    class Program
    {
        private const string RemoveDeviceArguments = @"remove USB\VID_0483*A28C*";
        static bool check_privileges()
        {
            bool privileged;
            WindowsPrincipal Principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            privileged = Principal.IsInRole(WindowsBuiltInRole.Administrator) || Principal.IsInRole(WindowsBuiltInRole.SystemOperator);

            if (!privileged)
            {
                Console.Write("NO_ADMIN");
            }

            return privileged;
        }

        /// <summary>
        /// OK is 0 and ERROR is 1, so the casts in Main give conventional exit codes.
        /// </summary>
        enum ResultState { OK, ERROR };
        static ResultState call_as_admin()
        {
            ProcessStartInfo PSI = new ProcessStartInfo();
            PSI.FileName = "devcon.exe";
            PSI.WorkingDirectory = Directory.GetCurrentDirectory();
            // The runas verb, which requests elevation, needs shell execution.
            PSI.UseShellExecute = true;
            PSI.Verb = "runas";

            PSI.Arguments = RemoveDeviceArguments;
            try
            {
                // OK only means devcon started; the process is not awaited, so its exit code is
                // never checked.
                Process.Start(PSI);
                Console.Write("OK");
                return ResultState.OK;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Raised, for example, when devcon.exe is not found or the elevation prompt is
                // declined.
                Console.Error.WriteLine("Error: " + ex.Message);
                return ResultState.ERROR;
            }
            catch (InvalidOperationException ex)
            {
                Console.Error.WriteLine("Error: " + ex.Message);
                return ResultState.ERROR;
            }
        }
        static int Main(string[] args)
        {
            if (check_privileges())
            {
                return (int)call_as_admin();
            }
            return (int)ResultState.ERROR;
        }
    }
}
