using System;
using System.Management;

namespace AutomationPorts
{
    class Program
    {
        static void Main(string[] args)
        {
            // Every Plug and Play device is listed, and the filtering by ID is done in the loop
            // below.
            ManagementObjectSearcher comPortSearcher = new ManagementObjectSearcher("SELECT * FROM  Win32_PnPEntity");
            foreach (ManagementObject com in comPortSearcher.Get())
            {
                string DeviceId = com.Properties["PNPDeviceID"].Value.ToString();
                // IndexOf is case-sensitive, and a match at index 0 is not counted, so the ID text
                // must appear after some prefix.
                if ((DeviceId.IndexOf("VID_0483") > 0 && DeviceId.IndexOf("PID_A28C") > 0) ||
                   (DeviceId.IndexOf("VID_0483") > 0 && DeviceId.IndexOf("PID_A28B") > 0) ||
                   (DeviceId.IndexOf("VID_0403") > 0 && (DeviceId.IndexOf("PID_6001") > 0 || DeviceId.IndexOf("PID_E690") > 0 || DeviceId.IndexOf("PID_E691") > 0)))
                {
                    //VID_0483&PID_A28C   HG9 3001000  ACM
                    //vid_0483&pid_a28b   HG5 4001000  ACM
                    //VID_0403&PID_E690   QSP   7010   FT Virtual COM Port      
                    //VID_0403&PID_E691   QRF   8001   FT Virtual COM Port
                    //VID_0403&PID_6001   USP 7020   USB Serial Port

                    int ipos = com.Properties["Name"].Value.ToString().IndexOf("(COM");
                    // Only devices whose display name carries "(COM" are treated as serial ports.
                    // All others are skipped.
                    if (ipos > 0)
                    {
                        string VID;
                        string PID;
                        string Description;
                        string RealI;
                        // This takes the four characters that follow "VID_". For example,
                        // "USB\VID_0403&PID_6001\..." gives "0403".
                        VID = DeviceId.Substring(DeviceId.IndexOf("VID_") + 4, 4);
                        PID = DeviceId.Substring(DeviceId.IndexOf("PID_") + 4, 4);
                        // A space stays as the label when no known pair matches.
                        RealI = " ";

                        //VID_0483&PID_A28C   HG9
                        if (VID == "0483" && PID == "A28C")
                        { RealI = "HG9"; }
                        if (VID == "0483" && PID == "A28B")
                        { RealI = "HG5"; }
                        if (VID == "0403" && PID == "6001")
                        { RealI = "USP"; }
                        if (VID == "0403" && PID == "E690")
                        { RealI = "QSP"; }
                        if (VID == "0403" && PID == "E691")
                        { RealI = "QRF"; }
                        // A name such as "USB Serial Port (COM3)" gives "COM3". The text starts
                        // after "(", and the trailing ")" is trimmed.
                        Description = com.Properties["Name"].Value.ToString().Substring(ipos + 1).Trim(')', ' ');
                        Console.WriteLine(VID + " " + PID + " " + RealI + " " + Description);
                    }
                }

            }
        }
    }
}
