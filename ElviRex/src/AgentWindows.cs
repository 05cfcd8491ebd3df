/*
 * Plain classes with public fields hold Windows inventory records: an update count, antivirus
 * status, drive status, disk space, CPU, system and OS details, scheduled tasks, installed
 * applications and a BIOS serial number. LoggingScripts writes one debug line through
 * Constants.Logging, using the shared logging settings on RunScripts.
 */
using System;

namespace ElviRex
{
    public class WindowsUpdates
    {
        /// <summary>
        /// Nullable value fields start as null, so a value that was never set stays distinct from a
        /// real zero.
        /// </summary>
        public ushort? total_count;
    }
    public class AnitVirusStatus
    {
        public string display_name;
        public ushort? product_enabled;
        public ushort? on_access_scanning;
        public ushort? upto_date_definitions;
        public string version;
    }
    public class DriveInfomation
    {
        public string index;
        public string status;
    }
    public class DiskSpaceInformation
    {
        public string name;
        /// <summary>
        /// Both sizes may be null, so check them before subtracting or dividing.
        /// </summary>
        public ulong? free_space;
        public ulong? size;
    }
    public class CPUInfomation
    {
        public string name;
        public uint? number_of_cores;
        public uint? max_clock_speed;
        public string processor_id;
        public string device_id;
    }
    public class SystemInfomation
    {
        public short? current_time_zone;
        public string daylight_in_effect;
        public string description;
        public string domain;
        public string manufacturer;
        public string model;
        public uint? number_of_processors;
        public string system_type;
        public ulong?  total_physical_memory;
        public string caption;
        public string os_architecture;
        public string version;
        public string last_boot_up_time;
        public string local_date_time;
        public ulong? size_stored_in_paging_files;
        public ushort? firewall_enabled;
    }
    public class ScheduledTasks
    {
        public string task_name;
        public string status;
        public string last_run_time;
        public string last_result;
    }
    public class AppInventory
    {
        public string display_name;
        public string display_version;
        public string install_location;
        public string publisher;
        public string install_date;
    }
    public class BIOSInformation
    {
        public string serial_number;
    }
    public class LoggingScripts
    {
        /// <summary>
        /// requestedComp must not be null, because ToUpper is called on it. For example, ("pc01",
        /// "3") logs "WindowsSystemUpdates Script Logging on PC01, dbgPos=3," with the "DEB:"
        /// prefix, whatever kind of script calls it.
        /// </summary>
        public void tracking(string requestedComp, string dbgPos)
        {
            // The debug flag and log location are passed by ref from RunScripts, so
            // Constants.Logging works on those shared fields and not on copies.
            Constants.Logging("DEB:", null, String.Format("WindowsSystemUpdates Script Logging on {0}, dbgPos={1},", requestedComp.ToUpper(), dbgPos), ref RunScripts.bDebugLogging, ref RunScripts.logLocation);
        }
    }
}
