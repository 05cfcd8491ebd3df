using System;
using System.Management;
using Microsoft.Win32;

namespace ElviRex
{
    /// <summary>
    /// The antivirus product that Windows Security Center reports (AntiVirusProduct).
    /// </summary>
    public class AVInformation
    {
        public string display_name;
        public string instance_guid;
        public string path_to_signed_product_exe;
        public string path_to_signed_reporting_exe;
        public uint? product_state;
        public string timestamp;
    }

    /// <summary>
    /// Reads the antivirus product and registry values of a computer.
    /// </summary>
    public class GetAntiVirus
    {
        public GetAntiVirus()
        {
        }

        /// <summary>
        /// Fills info from AntiVirusProduct in root\SecurityCenter2 of the computer: the first product
        /// that is on (bit 0x1000 of productState), else the first one. Returns the product's file
        /// (pathToSignedProductExe), or "" when there is none.
        /// </summary>
        public string FindAVProduct(string computerName, ref AVInformation info)
        {
            try
            {
                ManagementScope scope = new ManagementScope(String.Format(@"\\{0}\root\SecurityCenter2", computerName));
                ObjectQuery query = new ObjectQuery("SELECT * FROM AntiVirusProduct");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);

                ManagementObject found = null;
                foreach (ManagementObject product in searcher.Get())
                {
                    if (found == null) found = product;
                    if ((Convert.ToUInt32(product["productState"]) & 0x1000) != 0)
                    {
                        found = product;
                        break;
                    }
                }

                if (found == null)
                {
                    Constants.Logging("NORMAL:", null, String.Format("FindAVProduct: no antivirus product on {0}", computerName), ref RunScripts.logging, ref RunScripts.logLocation);
                    return "";
                }

                info.display_name = found["displayName"] as string;
                info.instance_guid = found["instanceGuid"] as string;
                info.path_to_signed_product_exe = found["pathToSignedProductExe"] as string;
                info.path_to_signed_reporting_exe = found["pathToSignedReportingExe"] as string;
                info.product_state = Convert.ToUInt32(found["productState"]);
                info.timestamp = found["timestamp"] as string;

                return info.path_to_signed_product_exe ?? "";
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, String.Format("Exception FindAVProduct on {0}", computerName), ref RunScripts.logging, ref RunScripts.logLocation);
                return "";
            }
        }

        /// <summary>
        /// The value under HKEY_LOCAL_MACHINE\subKey of the computer as text; null when the key or the
        /// value is absent. The local computer's registry is read directly, another's remotely.
        /// </summary>
        public static string GetRegistryKeyValue(string subKey, string valueName, string computerName)
        {
            bool local = String.IsNullOrEmpty(computerName) || computerName == "."
                || String.Equals(computerName, "localhost", StringComparison.OrdinalIgnoreCase)
                || String.Equals(computerName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);

            RegistryKey hive = local ? Registry.LocalMachine : RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, computerName);
            try
            {
                using (RegistryKey key = hive.OpenSubKey(subKey))
                {
                    if (key == null) return null;
                    object value = key.GetValue(valueName);
                    return value == null ? null : value.ToString();
                }
            }
            finally
            {
                if (!local) hive.Close();
            }
        }
    }
}
