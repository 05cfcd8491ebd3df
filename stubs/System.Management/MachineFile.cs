// Stand-in for the Windows management service (WMI): the "machine" is a JSON file whose path the
// environment variable WMI_MACHINE_FILE gives. It maps each WMI class name to a list of instances,
// each a set of named properties: { "Win32_PnPEntity": [ { "Name": "...", "PNPDeviceID": "..." } ] }.
// Namespaces: class names are the keys whatever WMI namespace a class lives in (Win32_Processor in
// root\cimv2, AntiVirusProduct in root\SecurityCenter2, MSFT_NetFirewallProfile in root\StandardCimv2,
// ...), so a class name is unique in the file and the namespace of a scope or query does not select.
// Computers: the file is the one computer; a query for any computer name is answered from it.
// Dates are kept as WMI gives them, as CIM datetime text (yyyyMMddHHmmss.ffffff+UUU).
// The same file answers PowerShell's Get-CimInstance and the other cmdlets of the modules in Modules/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System.Management
{
    internal static class MachineFile
    {
        public const string Variable = "WMI_MACHINE_FILE";

        public static string Path
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(Variable);
                if (string.IsNullOrEmpty(path))
                    throw new InvalidOperationException(Variable + " does not name a machine file.");
                return path;
            }
        }

        public static JObject Load()
        {
            return JObject.Parse(File.ReadAllText(Path));
        }

        public static void Save(JObject machine)
        {
            File.WriteAllText(Path, machine.ToString(Formatting.Indented));
        }

        /// <summary>The instances of a class, each as property name to value; none when the class is absent.</summary>
        public static List<Dictionary<string, object>> Instances(string className)
        {
            var result = new List<Dictionary<string, object>>();
            JProperty entry = Load().Properties()
                .FirstOrDefault(p => string.Equals(p.Name, className, StringComparison.OrdinalIgnoreCase));
            if (entry == null)
                return result;
            foreach (JObject instance in entry.Value.Children<JObject>())
                result.Add(instance.Properties().ToDictionary(p => p.Name, p => ToValue(p.Value), StringComparer.OrdinalIgnoreCase));
            return result;
        }

        static object ToValue(JToken token)
        {
            if (token is JArray array)
                return array.Select(ToValue).ToArray();
            if (token is JValue value)
                return value.Value;
            return token.ToString(Formatting.None);
        }
    }
}
