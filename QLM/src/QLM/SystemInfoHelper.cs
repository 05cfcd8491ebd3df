/*
 * Collects machine and user facts and derives a short machine ID from them. The facts are the OS
 * version, machine and user names, user SID, user domain, processor identifier and Windows product
 * ID. Every public method except GetProductVersion wraps a private do-method that catches all
 * exceptions and returns null, empty or partial text, so callers must handle missing values.
 * GetStdMachineID builds labelled text from the OS version, the machine-and-user name and the
 * product ID, hashes it with SHA-256 and formats the first 16 bytes as dashed hex groups.
 * AddinFolder and GetProductVersion find assemblies beside this one and read their versions.
 */
using System;
using System.Text;
using MessageCenter.Utils;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace QLM
{
    [ComVisible(false)]
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = false, ApplyToMembers = true)]
    internal static class SystemInfoHelper
    {
        /// <summary>
        /// Cache for the folder holding this assembly; recomputed only while it is null or empty.
        /// </summary>
        private static string m_AddinFolder;
        public static string AddinFolder
        {
            get
            {
                if (string.IsNullOrEmpty(m_AddinFolder))
                {
                    // CodeBase is a URI, so it goes through Uri.LocalPath to become a file system
                    // path before taking the directory part.
                    System.Reflection.Assembly executingAssembly = typeof(SystemInfoHelper).Assembly;
                    Uri uri = new Uri(executingAssembly.CodeBase);
                    m_AddinFolder = System.IO.Path.GetDirectoryName(uri.LocalPath);

                    // m_AddinFolder is assigned before this check, so after one throw later reads
                    // return the same path without checking again.
                    if (!Directory.Exists(m_AddinFolder))
                    {
                        throw new InvalidOperationException(string.Format("Directory \"{0}\" does not exist", m_AddinFolder));
                    }
                }
                return m_AddinFolder;
            }
        }

        internal static Version GetProductVersion(string moduleName)
        {
            return doGetProductVersion(moduleName);
        }

        /// <summary>
        /// Assembly.LoadFrom loads the named file from AddinFolder into the app domain to read its
        /// assembly version; a missing or invalid file throws to the caller because this path has
        /// no catch.
        /// </summary>
        private static Version doGetProductVersion(string moduleName)
        {
            string addinDllPath = System.IO.Path.Combine(AddinFolder, moduleName);
            System.Reflection.Assembly addinAssembly = System.Reflection.Assembly.LoadFrom(addinDllPath);
            System.Reflection.AssemblyName addinAssemblyName = addinAssembly.GetName();
            return addinAssemblyName.Version;
        }


        internal static string GetStdMachineName()
        {
            return doGetStdMachineName();
        }

        /// <summary>
        /// Result is the machine name and the user name joined by one space; if GetUserName returns
        /// null the text ends with a trailing space, and if formatting fails s still holds the bare
        /// machine name.
        /// </summary>
        private static string doGetStdMachineName()
        {
            string s = string.Empty;

            try
            {
                string machineName = GetMachineName();
                s = machineName;

                string userName = GetUserName();
                s = string.Format("{0} {1}", machineName, userName);
            }
            catch (Exception)
            {
            }

            return s;
        }

        internal static string GetStdMachineID()
        {
            return doGetStdMachineID();
        }

        /// <summary>
        /// Each non-empty part is added with a label, and the first two are followed by a space and
        /// CRLF; a part that comes back empty is left out, which changes the hash and so the ID.
        /// </summary>
        private static string doGetStdMachineID()
        {
            string s = string.Empty;

            try
            {
                StringBuilder sb = new StringBuilder();

                // 1. OSVersion

                string osVersion = SystemInfoHelper.GetOSVersion();
                if (!string.IsNullOrEmpty(osVersion))
                {
                    sb.Append("OSVersion is " + osVersion);
                    sb.Append(" \r\n");
                }

                // 2. MachineName

                string machineName = SystemInfoHelper.GetStdMachineName();
                if (!string.IsNullOrEmpty(machineName))
                {
                    sb.Append("MachineName is " + machineName);
                    sb.Append(" \r\n");
                }

                // 3. WindowsProductID

                string windowsProductID = SystemInfoHelper.GetWindowsProductID();
                if (!string.IsNullOrEmpty(windowsProductID))
                {
                    sb.Append("WindowsProductID is " + windowsProductID);
                }

                s = sb.ToString();
            }
            catch (Exception)
            {
            }

            try
            {
                // The text is encoded as UTF-16 before hashing, so changing the encoding, labels,
                // separators or order of the parts changes every machine ID. If hashing throws, s
                // keeps the unhashed text.
                byte[] stringData = System.Text.Encoding.Unicode.GetBytes(s);
                byte[] hash = CRC.GetSHA256Hash(stringData);

                StringBuilder sb = new StringBuilder();
                int i = 0;
                // A dash goes before each even index from 2 and the loop stops after 16 bytes,
                // giving 8 groups of 4 hex digits and 39 characters: bytes 0A 1B 2C 3D come out as
                // "0A1B-2C3D".
                foreach (byte hashByte in hash)
                {
                    if (i >= 2 && i % 2 == 0)
                    {
                        sb.Append("-");
                    }
                    sb.Append(hashByte.ToString("X2"));
                    i++;
                    if (i >= 16)
                    {
                        break;
                    }
                }

                s = sb.ToString();
            }
            catch (Exception)
            {
            }

            return s;
        }

        internal static string GetUserName()
        {
            return doGetUserName();
        }

        private static string doGetUserName()
        {
            string userName = null;

            try
            {
                // Translating the name to a SID and back gives the account in its qualified
                // DOMAIN\name form; if either translation throws, the plain Environment.UserName
                // value is returned instead.
                userName = System.Environment.UserName;

                System.Security.Principal.SecurityIdentifier sid = getSecurityIdentifier(userName);
                System.Security.Principal.NTAccount ntAccount = getNtAccount(sid.Value);
                userName = ntAccount.Value;
            }
            catch (Exception)
            {
            }

            return userName;
        }

        internal static string GetUserSID()
        {
            return doGetUserSID();
        }

        private static string doGetUserSID()
        {
            string sid = null;

            try
            {
                // Returns null when the user name cannot be translated to a SID.
                System.Security.Principal.SecurityIdentifier securityIdentifier = getSecurityIdentifier(System.Environment.UserName);
                sid = securityIdentifier.Value;
            }
            catch (Exception)
            {
            }

            return sid;
        }

        internal static string GetMachineName()
        {
            return doGetMachineName();
        }

        private static string doGetMachineName()
        {
            string machineName = null;

            try
            {
                machineName = System.Environment.MachineName;
            }
            catch (Exception)
            {
            }

            return machineName;
        }

        internal static string GetUserDomainName()
        {
            return doGetUserDomainName();
        }

        private static string doGetUserDomainName()
        {
            string userDomainName = null;

            try
            {
                userDomainName = System.Environment.UserDomainName;
            }
            catch (Exception)
            {
            }

            return userDomainName;
        }

        internal static string GetOSVersion()
        {
            return doGetOSVersion();
        }

        private static string doGetOSVersion()
        {
            string s = null;

            try
            {
                // This value is overwritten at once; the returned form is the upper-cased platform
                // with the major and minor version, for example Win32NT with version 6.1 gives
                // "WIN32NT-6.1".
                s = System.Environment.OSVersion.ToString();
                s = string.Format("{0}-{1}.{2}",
                    System.Environment.OSVersion.Platform.ToString().ToUpper(),
                    System.Environment.OSVersion.Version.Major,
                    System.Environment.OSVersion.Version.Minor
                    );
            }
            catch (Exception)
            {
            }

            return s;
        }

        internal static string GetProcessorIdentifier()
        {
            return doGetProcessorIdentifier();
        }

        private static string doGetProcessorIdentifier()
        {
            string s = null;

            try
            {
                s = System.Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
            }
            catch (Exception)
            {
            }

            return s;
        }

        internal static string GetWindowsProductID()
        {
            string s = doGetWindowsProductID(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");

            // The Wow6432Node key is tried only when the native path gives nothing and the OS is
            // 64-bit.
            if (string.IsNullOrEmpty(s) && Zaltenor.Utils.WOWDetect.Is64BitOperatingSystem)
            {
                s = doGetWindowsProductID(@"SOFTWARE\Wow6432Node\Microsoft\Windows NT\CurrentVersion");
            }

            return s;
        }


        /// <summary>
        /// Opens the key with ExecuteKey rights only and returns empty text, not null, when the key
        /// or the ProductId value is missing or access fails; the finally block closes any key that
        /// was opened.
        /// </summary>
        private static string doGetWindowsProductID(string hklmSubKey)
        {
            string s = string.Empty;

            RegistryKey subKey = null;
            try
            {
                subKey = Registry.LocalMachine.OpenSubKey(hklmSubKey, RegistryKeyPermissionCheck.Default, System.Security.AccessControl.RegistryRights.ExecuteKey);
                if (subKey != null)
                {
                    object oValue = subKey.GetValue("ProductId");
                    if (oValue != null)
                    {
                        s = oValue.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (subKey != null)
                {
                    subKey.Close();
                    subKey = null;
                }
            }

            return s;
        }

        private static System.Security.Principal.NTAccount getNtAccount(string userSid)
        {
            System.Security.Principal.SecurityIdentifier sid = new System.Security.Principal.SecurityIdentifier(userSid);
            return getNtAccount(sid);
        }

        /// <summary>
        /// Translate throws when the SID cannot be mapped to an account; this method does not
        /// catch, so callers depend on their own try blocks.
        /// </summary>
        private static System.Security.Principal.NTAccount getNtAccount(System.Security.Principal.SecurityIdentifier Sid)
        {
            return (System.Security.Principal.NTAccount)Sid.Translate(typeof(System.Security.Principal.NTAccount));
        }

        private static System.Security.Principal.SecurityIdentifier getSecurityIdentifier(string userName)
        {
            System.Security.Principal.NTAccount ntAccount = new System.Security.Principal.NTAccount(userName);
            return getSecurityIdentifier(ntAccount);
        }

        /// <summary>
        /// Throws in the same way when the account name cannot be mapped to a SID.
        /// </summary>
        private static System.Security.Principal.SecurityIdentifier getSecurityIdentifier(System.Security.Principal.NTAccount Account)
        {
            return (System.Security.Principal.SecurityIdentifier)Account.Translate(typeof(System.Security.Principal.SecurityIdentifier));
        }

    }
}
