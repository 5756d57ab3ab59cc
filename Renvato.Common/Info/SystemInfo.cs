using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Renvato.Common.Info {
    /// <summary>
    /// The machine this runs on, from .NET's own APIs, else the operating system's files (/proc,
    /// /sys). What the machine does not report is "" or 0.
    /// </summary>
    public static class SystemInfo {
        public static string CpuName { get; } = CpuInfo("model name");

        /// <summary>
        /// In MHz: the highest clock the CPU reports, else its current clock.
        /// </summary>
        public static int CpuSpeed { get; } = int.TryParse(Read("/sys/devices/system/cpu/cpu0/cpufreq/cpuinfo_max_freq"), out var khz)
            ? khz / 1000
            : (int)double.Parse("0" + CpuInfo("cpu MHz"), CultureInfo.InvariantCulture);

        public static int CpuProcessorCount { get; } = Environment.ProcessorCount;

        public static string GpuString { get; } = ReadLine("/proc/driver/nvidia/gpus", "Model:");

        static readonly string disk = Directory.Exists("/sys/block")
            ? Directory.GetDirectories("/sys/block").OrderBy(d => d).FirstOrDefault(d => Directory.Exists(d + "/device"))
            : null;

        public static string DiskModel { get; } = Read(disk + "/device/model");

        public static bool DiskSSD { get; } = Read(disk + "/queue/rotational") == "0";

        public static string DiskSerial { get; } = Read(disk + "/serial") is var serial && serial != "" ? serial : Read(disk + "/device/serial");

        public static string Os { get; } = RuntimeInformation.OSDescription;

        public static string OsBuild { get; } = Environment.OSVersion.Version.ToString();

        /// <summary>
        /// In MB.
        /// </summary>
        public static int RamSize { get; } = (int)(long.Parse("0" + ReadLine("/proc/meminfo", "MemTotal:").Replace("kB", "").Trim(), CultureInfo.InvariantCulture) / 1024);

        public static string RamType { get; } = string.Empty;

        public static Dictionary<string, string> Diagnostics { get; } = new Dictionary<string, string> {
            { "Framework", RuntimeInformation.FrameworkDescription },
            { "Architecture", RuntimeInformation.OSArchitecture.ToString() }
        };

        /// <summary>
        /// The running program's folder, ending in a separator.
        /// </summary>
        public static string AppPath => AppDomain.CurrentDomain.BaseDirectory;

        public static string FormatGHz(int mhz) {
            return (mhz / 1000.0).ToString("0.00", CultureInfo.CurrentCulture) + " GHz";
        }

        public static string FormatRam(int mb) {
            return (mb / 1024.0).ToString("0.#", CultureInfo.CurrentCulture) + " GB";
        }

        static string CpuInfo(string key) {
            var line = ReadLine("/proc/cpuinfo", key);
            return line.Length == 0 ? line : line.Substring(line.IndexOf(':') + 1).Trim();
        }

        /// <summary>
        /// The first line that starts with the prefix, less the prefix, in a file or in any file
        /// of a folder.
        /// </summary>
        static string ReadLine(string path, string prefix) {
            var files = Directory.Exists(path) ? Directory.GetFiles(path, "*", SearchOption.AllDirectories) : new[] { path };
            var line = files.Where(File.Exists).SelectMany(File.ReadLines).FirstOrDefault(l => l.StartsWith(prefix, StringComparison.Ordinal));
            return line == null ? string.Empty : line.Substring(prefix.Length).Trim();
        }

        static string Read(string path) {
            return File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
        }
    }
}
