using System;
using System.IO;
using System.Linq;

namespace POS.Class
{
    /// <summary>
    /// The machine's identifiers that CreateCompany shows as its processor and hardware keys, read
    /// from what this machine offers. Either is empty when the machine tells nothing.
    /// </summary>
    public static class HardwareInfo
    {
        /// <summary>The first processor's identification fields of /proc/cpuinfo, joined.</summary>
        public static string GetProcessorId()
        {
            string[] keys = { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU variant", "CPU part", "CPU revision", "Serial" };
            if (!File.Exists("/proc/cpuinfo"))
            {
                return "";
            }
            string id = "";
            foreach (string line in File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim().Length > 0))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && keys.Contains(line.Substring(0, colon).Trim()))
                {
                    id += line.Substring(colon + 1).Trim().Replace("0x", "");
                }
            }
            return id.ToUpperInvariant();
        }

        /// <summary>The first disk's serial number, else the machine id.</summary>
        public static string GetHDDSerialNo()
        {
            if (Directory.Exists("/sys/block"))
            {
                foreach (string disk in Directory.GetDirectories("/sys/block").OrderBy(d => d))
                {
                    string serial = Path.Combine(disk, "device", "serial");
                    if (File.Exists(serial) && File.ReadAllText(serial).Trim().Length > 0)
                    {
                        return File.ReadAllText(serial).Trim();
                    }
                }
            }
            return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
        }
    }
}
