using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class ElviRexTests
    {
        // 2 processors, 2 disk drives (one removable), 2 local disks, 2 tasks in the root folder (and
        // one of Windows' own), pending updates of every severity and one installed update.
        const string Machine = @"{
            ""Win32_Processor"": [
                { ""DeviceID"": ""CPU0"", ""Name"": ""Test CPU A"", ""NumberOfCores"": 8, ""MaxClockSpeed"": 3000, ""ProcessorId"": ""AAAA0001"" },
                { ""DeviceID"": ""CPU1"", ""Name"": ""Test CPU B"", ""NumberOfCores"": 4, ""MaxClockSpeed"": 2400, ""ProcessorId"": ""BBBB0002"" } ],
            ""Win32_DiskDrive"": [
                { ""Index"": 0, ""MediaType"": ""Fixed hard disk media"", ""Status"": ""OK"" },
                { ""Index"": 1, ""MediaType"": ""Removable Media"", ""Status"": ""OK"" } ],
            ""Win32_LogicalDisk"": [
                { ""Name"": ""C:"", ""DriveType"": 3, ""FreeSpace"": 5000000000, ""Size"": 10000000000 },
                { ""Name"": ""D:"", ""DriveType"": 3, ""FreeSpace"": 100, ""Size"": 200 } ],
            ""MSFT_ScheduledTask"": [
                { ""TaskName"": ""Backup"", ""TaskPath"": ""\\"", ""State"": ""Ready"", ""LastRunTime"": ""20240611230000.000000+060"", ""LastTaskResult"": 0 },
                { ""TaskName"": ""Upload"", ""TaskPath"": ""\\"", ""State"": ""Disabled"", ""LastRunTime"": ""20240530081500.000000+060"", ""LastTaskResult"": 1 },
                { ""TaskName"": ""Defrag"", ""TaskPath"": ""\\Microsoft\\Windows\\Defrag\\"", ""State"": ""Ready"", ""LastRunTime"": ""20240609010000.000000+060"", ""LastTaskResult"": 0 } ],
            ""MSFT_WUUpdate"": [
                { ""Title"": ""U1"", ""MsrcSeverity"": ""Critical"", ""IsInstalled"": false },
                { ""Title"": ""U2"", ""MsrcSeverity"": ""Critical"", ""IsInstalled"": false },
                { ""Title"": ""U3"", ""MsrcSeverity"": ""Important"", ""IsInstalled"": false },
                { ""Title"": ""U4"", ""MsrcSeverity"": ""Moderate"", ""IsInstalled"": false },
                { ""Title"": ""U5"", ""MsrcSeverity"": ""Low"", ""IsInstalled"": false },
                { ""Title"": ""U6"", ""MsrcSeverity"": null, ""IsInstalled"": false },
                { ""Title"": ""U7"", ""MsrcSeverity"": ""Critical"", ""IsInstalled"": true } ],
            ""Win32_ReliabilityRecords"": [],
            ""Win32_ComputerSystem"": [
                { ""CurrentTimeZone"": 60, ""DaylightInEffect"": false, ""Domain"": ""test.example"", ""Manufacturer"": ""Maker"", ""Model"": ""Model 7\\Rev B\r\nBoard 2"",
                  ""NumberOfProcessors"": 2, ""SystemType"": ""x64-based PC"", ""TotalPhysicalMemory"": 17179869184 } ],
            ""Win32_OperatingSystem"": [
                { ""Caption"": ""Test Windows"", ""OSArchitecture"": ""64-bit"", ""Version"": ""10.0.1"", ""CurrentTimeZone"": 60,
                  ""LastBootUpTime"": ""20240602054512.500000+060"", ""LocalDateTime"": ""20240612094530.125000+060"", ""SizeStoredInPagingFiles"": 1024 } ],
            ""MSFT_NetFirewallProfile"": [ { ""Name"": ""Domain"", ""Enabled"": 1 }, { ""Name"": ""Public"", ""Enabled"": 0 } ],
            ""AntiVirusProduct"": [
                { ""displayName"": ""Scanner Off"", ""instanceGuid"": ""{1}"", ""pathToSignedProductExe"": ""off.exe"",
                  ""pathToSignedReportingExe"": ""off-report.exe"", ""productState"": 262144, ""timestamp"": null },
                { ""displayName"": ""Scanner On"", ""instanceGuid"": ""{2}"", ""pathToSignedProductExe"": ""on.exe"",
                  ""pathToSignedReportingExe"": ""on-report.exe"", ""productState"": 266240, ""timestamp"": ""Wed, 12 Jun 2024 07:41:09 GMT"" } ] }";

        static Dictionary<string, string> Environment(string machine)
        {
            return new Dictionary<string, string>
            {
                { "WMI_MACHINE_FILE", machine },
                { "PSModulePath", Path.Combine(Programs.Folder, "Modules") },
            };
        }

        /// <summary>The JSON as sent: dates stay text.</summary>
        static JObject Parse(string json)
        {
            return JObject.Load(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None });
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void ElviRex_sends_the_inventory_of_the_machine_to_the_server_and_writes_it_to_OUTPUT()
        {
            string folder = TempFolder();
            string output = Path.Combine(folder, "out.json");
            string log = Path.Combine(folder, "log.txt");
            int port = FreePort();
            var server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Programs.Folder, "InventoryServer.exe") + "\" " + port + " \"" + Path.Combine(folder, "received") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            try
            {
                Assert.StartsWith("listening on 127.0.0.1:" + port, server.StandardOutput.ReadLine());

                var result = Programs.Run("ElviRex.exe", "-HOST=127.0.0.1 -PORT=" + port + " -CID=12 -GID=3 -OUTPUT=" + output + " -DEBUG -LOG=" + log,
                    Environment(Programs.MachineFile(Machine)));

                Assert.Equal(0, result.ExitCode);
                string received = File.ReadAllText(Path.Combine(folder, "received", "request-1.json"));
                Assert.Equal(File.ReadAllText(output), received);

                // The updates script reports its two steps through $Log.tracking.
                string tracking = "DEB: WindowsSystemUpdates Script Logging on " + System.Environment.MachineName.ToUpper() + ", dbgPos=";
                string[] lines = File.ReadAllLines(log);
                Assert.Contains(lines, line => line.EndsWith(tracking + "ScanForUpdates,"));
                Assert.Contains(lines, line => line.EndsWith(tracking + "ReliabilityRecords,"));

                JObject properties = (JObject)Parse(received)["properties"];
                Assert.Equal("12", (string)properties["compID"]);
                Assert.Equal("3", (string)properties["groupID"]);
                Assert.Equal(6, (int)properties["windows_updates"]["total_count"]);

                var cpus = (JArray)properties["cpu_information"];
                Assert.Equal(new[] { "Test CPU A", "Test CPU B" }, cpus.Select(c => (string)c["name"]));
                Assert.Equal(new[] { 8, 4 }, cpus.Select(c => (int)c["number_of_cores"]));
                Assert.Equal("CPU1", (string)cpus[1]["device_id"]);

                var drives = (JArray)properties["drive_information"];
                Assert.Equal("0", (string)drives.Single()["index"]);

                var disks = (JArray)properties["drive_space_information"];
                Assert.Equal(new[] { "C:", "D:" }, disks.Select(d => (string)d["name"]));
                Assert.Equal(10000000000L, (long)disks[0]["size"]);
                Assert.Equal(5000000000L, (long)disks[0]["free_space"]);

                var tasks = (JArray)properties["scheduled_task_information"];
                Assert.Equal(new[] { "Backup", "Upload" }, tasks.Select(t => (string)t["task_name"]));
                Assert.Equal(new[] { "Ready", "Disabled" }, tasks.Select(t => (string)t["status"]));
                Assert.Equal("2024-05-30T08:15:00", (string)tasks[1]["last_run_time"]);
                Assert.Equal("1", (string)tasks[1]["last_result"]);

                JToken system = properties["system_information"];
                Assert.Equal("Maker", (string)system["manufacturer"]);
                // A backslash and a line break arrive as they were collected.
                Assert.Equal("Model 7\\Rev B\r\nBoard 2", (string)system["model"]);
                Assert.Equal(60, (int)system["current_time_zone"]);
                Assert.Equal("64-bit", (string)system["os_architecture"]);
                Assert.Equal("2024-06-02T05:45:12", (string)system["last_boot_up_time"]);
                Assert.Equal("2024-06-12T09:45:30", (string)system["local_date_time"]);
                Assert.Equal(17179869184L, (long)system["total_physical_memory"]);
                Assert.Equal(0, (int)system["firewall_enabled"]);

                JToken antivirus = properties["antivirus_information"];
                Assert.Equal("Scanner On", (string)antivirus["display_name"]);
                Assert.Equal(266240, (int)antivirus["product_state"]);
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
            }
        }

        [Fact]
        public void ElviRex_exits_6_for_port_0_and_1_for_a_port_without_a_host()
        {
            string machine = Programs.MachineFile(Machine);
            Assert.Equal(6, Programs.Run("ElviRex.exe", "-HOST=127.0.0.1 -PORT=0", Environment(machine)).ExitCode);
            Assert.Equal(1, Programs.Run("ElviRex.exe", "-PORT=" + FreePort(), Environment(machine)).ExitCode);
        }

        [Fact]
        public void ElviRex_exits_4_when_nothing_listens_after_its_retries_and_still_writes_OUTPUT()
        {
            string output = Path.Combine(TempFolder(), "out.json");

            var result = Programs.Run("ElviRex.exe", "-HOST=127.0.0.1 -PORT=" + FreePort() + " -CID=12 -OUTPUT=" + output,
                Environment(Programs.MachineFile(Machine)));

            Assert.Equal(4, result.ExitCode);
            Assert.Equal("12", (string)Parse(File.ReadAllText(output))["properties"]["compID"]);
        }
    }
}
