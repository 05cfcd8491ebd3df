// Stand-in for devcon.exe, Windows' device console (a host program): "devcon remove <pattern>"
// removes from the WMI stand-in's machine file (WMI_MACHINE_FILE) every Win32_PnPEntity whose
// PNPDeviceID matches the hardware-id pattern, and prints what it removed. '*' is a wildcard and the
// match ignores case. Mono's shell execution drops the backslashes of the arguments, so
// "USB\VID_0483*A28C*" arrives as "USBVID_0483*A28C*": the pattern is matched against the ID with
// its backslashes dropped too, which is what arrives. The report goes to standard error, because
// devcon shares the console of the program that starts it, whose own standard output is read.
using System;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace devcon
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2 || !string.Equals(args[0], "remove", StringComparison.OrdinalIgnoreCase))
            {
                Console.WriteLine("usage: devcon remove <hardware-id pattern>");
                return 1;
            }
            string pattern = args[1].Replace("\\", "");
            var match = new Regex("^" + string.Join(".*", pattern.Split('*').Select(Regex.Escape)) + "$", RegexOptions.IgnoreCase);

            JObject machine = MachineFile.Load();
            JArray devices = machine["Win32_PnPEntity"] as JArray ?? new JArray();
            var removed = devices.Children<JObject>()
                .Where(d => match.IsMatch(((string)d["PNPDeviceID"] ?? "").Replace("\\", "")))
                .ToList();
            foreach (JObject device in removed)
            {
                Console.Error.WriteLine("{0}: Removed", (string)device["PNPDeviceID"]);
                device.Remove();
            }
            MachineFile.Save(machine);
            Console.Error.WriteLine("{0} device(s) were removed.", removed.Count);
            return 0;
        }
    }
}
