/*
 * Lists the serial ports of attached USB devices that match a fixed set of vendor and product ID
 * pairs. A WMI query returns every Plug and Play device, and its PNPDeviceID is filtered against
 * those pairs. Each match that has a COM port prints its IDs, a short label and its port name.
 */
using System;
using System.Management;

namespace AutomationPorts
{
    class Program
    {
        static void Main(string[] args)
        {
            ManagementObjectSearcher comPortSearcher = new ManagementObjectSearcher("SELECT * FROM  Win32_PnPEntity");
            foreach (ManagementObject device in comPortSearcher.Get())
            {
                string DeviceId = device.Properties["PNPDeviceID"].Value.ToString();
                // Both substrings must appear after the first character of the ID, and the match
                // is case-sensitive.
                if ((DeviceId.IndexOf("VID_0483") > 0 && DeviceId.IndexOf("PID_A28C") > 0) ||
                   (DeviceId.IndexOf("VID_0483") > 0 && DeviceId.IndexOf("PID_A28B") > 0) ||
                   (DeviceId.IndexOf("VID_0403") > 0 && (DeviceId.IndexOf("PID_6001") > 0 || DeviceId.IndexOf("PID_E690") > 0 || DeviceId.IndexOf("PID_E691") > 0)))
                {
                    //VID_0483&PID_A28C   HG9 3001000  ACM
                    //vid_0483&pid_a28b   HG5 4001000  ACM
                    //VID_0403&PID_E690   QSP   7010   FT Virtual COM Port      
                    //VID_0403&PID_E691   QRF   8001   FT Virtual COM Port
                    //VID_0403&PID_6001   USP 7020   USB Serial Port

                    int comPos = device.Properties["Name"].Value.ToString().IndexOf("(COM");
                    // Devices whose Name has no "(COM" part are skipped, so only serial ports are
                    // printed.
                    if (comPos > 0)
                    {
                        string VID;
                        string PID;
                        string PortName;
                        string Label;
                        // Four characters follow the first "VID_" and "PID_", so
                        // "USB\VID_0403&PID_6001\X" gives 0403 and 6001.
                        VID = DeviceId.Substring(DeviceId.IndexOf("VID_") + 4, 4);
                        PID = DeviceId.Substring(DeviceId.IndexOf("PID_") + 4, 4);
                        // The label stays a single space when none of the pairs below match.
                        Label = " ";

                        //VID_0483&PID_A28C   HG9
                        if (VID == "0483" && PID == "A28C")
                        { Label = "HG9"; }
                        if (VID == "0483" && PID == "A28B")
                        { Label = "HG5"; }
                        if (VID == "0403" && PID == "6001")
                        { Label = "USP"; }
                        if (VID == "0403" && PID == "E690")
                        { Label = "QSP"; }
                        if (VID == "0403" && PID == "E691")
                        { Label = "QRF"; }
                        // For "USB Serial Port (COM5)", "COM5)" is cut out and trimmed to "COM5".
                        PortName = device.Properties["Name"].Value.ToString().Substring(comPos + 1).Trim(')', ' ');
                        Console.WriteLine(VID + " " + PID + " " + Label + " " + PortName);
                    }
                }

            }
        }
    }
}
