/*
 * Describes the machine a run came from: its parts, OS, build, RAM and diagnostics. Only the
 * constructor called with true reads these from SystemInfo. The other constructors leave every
 * property null or zero.
 */
using System.Collections.Generic;
using Renvato.Common.Info;

namespace Renvato.Common.Model
{
    public class SystemModel
    {
        public SystemModel()
        {
        }

        public SystemModel(bool local = false)
        {
            if (local)
            {
                // Parts are added in the order CPU, then the disk if one was detected, then GPU,
                // so the list holds two or three entries.
                var parts = new List<Part>();
                // Result.HTML looks up the CPU part by this Type, so both must change
                // together.
                var cpu = new Part(SystemInfo.CpuName, "5q4p-zxx", string.Empty, string.Empty);
                parts.Add(cpu);
                if (!string.IsNullOrEmpty(SystemInfo.DiskModel))
                {
                    // The disk part's third value is "SSD" when SystemInfo.DiskSSD is true and
                    // "HDD" otherwise.
                    var diskType = "HDD";
                    if (SystemInfo.DiskSSD)
                    {
                        diskType = "SSD";
                    }
                    var disk = new Part(SystemInfo.DiskModel, "ReadWrite", diskType, string.Empty);
                    parts.Add(disk);
                }
                // Result.HTML looks up the GPU part by this Type.
                var gpu = new Part(SystemInfo.GpuString, "23tk-zzz", string.Empty, string.Empty);
                parts.Add(gpu);
                Parts = parts;
                Os = SystemInfo.Os;
                OsBuild = SystemInfo.OsBuild;
                RamSize = SystemInfo.RamSize;
                RamType = SystemInfo.RamType;
                Diagnostics = SystemInfo.Diagnostics;
            }
        }

        public List<Part> Parts { get; set; }

        public string Os { get; set; }

        public string OsBuild { get; set; }

        public int RamSize { get; set; }

        public string RamType { get; set; }

        public Dictionary<string, string> Diagnostics { get; set; }
    }
}
