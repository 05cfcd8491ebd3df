using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    public class ConsoleProgramsTests
    {
        static Dictionary<string, string> Machine(string path)
        {
            return new Dictionary<string, string> { { "WMI_MACHINE_FILE", path } };
        }

        [Fact]
        public void AutomationPorts_lists_the_com_ports_of_known_devices()
        {
            string machine = Programs.MachineFile(@"{ ""Win32_PnPEntity"": [
                { ""Name"": ""Virtual COM Port (COM3)"", ""PNPDeviceID"": ""USB\\VID_0483&PID_A28C\\1"" },
                { ""Name"": ""Virtual COM Port (COM4)"", ""PNPDeviceID"": ""USB\\VID_0483&PID_A28B\\2"" },
                { ""Name"": ""USB Serial Port (COM5)"", ""PNPDeviceID"": ""FTDIBUS\\VID_0403+PID_6001+A\\0000"" },
                { ""Name"": ""FT Virtual COM Port (COM6)"", ""PNPDeviceID"": ""FTDIBUS\\VID_0403+PID_E690+B\\0000"" },
                { ""Name"": ""FT Virtual COM Port (COM8)"", ""PNPDeviceID"": ""FTDIBUS\\VID_0403+PID_E691+C\\0000"" },
                { ""Name"": ""Other Port (COM9)"", ""PNPDeviceID"": ""USB\\VID_1234&PID_E691\\3"" },
                { ""Name"": ""Virtual COM Port"", ""PNPDeviceID"": ""USB\\VID_0483&PID_A28C\\4"" },
                { ""Name"": ""Mass Storage (COM10)"", ""PNPDeviceID"": ""USB\\VID_0781&PID_5567\\5"" } ] }");

            var result = Programs.Run("AutomationPorts.exe", "", Machine(machine));

            Assert.Equal(0, result.ExitCode);
            Assert.Equal(new[] {
                "0483 A28C HG9 COM3", "0483 A28B HG5 COM4", "0403 6001 USP COM5",
                "0403 E690 QSP COM6", "0403 E691 QRF COM8" },
                result.Output.TrimEnd('\n').Split('\n'));
        }

        [Fact]
        public void Ejectusb_has_devcon_remove_the_device_and_prints_OK()
        {
            string machine = Programs.MachineFile(@"{ ""Win32_PnPEntity"": [
                { ""Name"": ""Virtual COM Port (COM3)"", ""PNPDeviceID"": ""USB\\VID_0483&PID_A28C\\1"" },
                { ""Name"": ""Virtual COM Port (COM4)"", ""PNPDeviceID"": ""USB\\VID_0483&PID_A28B\\2"" } ] }");

            var result = Programs.Run("Ejectusb.exe", "", Machine(machine));

            Assert.Equal("OK", result.Output);
            Assert.Equal(0, result.ExitCode);
            string after = File.ReadAllText(machine);
            Assert.DoesNotContain("PID_A28C", after);
            Assert.Contains("PID_A28B", after);
            Assert.Equal("0483 A28B HG5 COM4\n", Programs.Run("AutomationPorts.exe", "", Machine(machine)).Output);
        }

        [Fact]
        public void HtmlViewer_does_nothing_without_a_file_and_reports_a_missing_one()
        {
            var none = Programs.Run("HtmlViewer.exe", "");
            Assert.Equal(0, none.ExitCode);
            Assert.Equal("", none.Output);

            string missing = Path.Combine(Path.GetTempPath(), "no-such-page.html");
            var result = Programs.Run("HtmlViewer.exe", "\"" + missing + "\"");
            Assert.Equal(0, result.ExitCode);
            Assert.StartsWith("Cannot open HTML file '" + missing + "'. ", result.Output);
        }
    }
}
