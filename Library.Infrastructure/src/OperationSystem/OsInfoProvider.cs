using System;
using System.IO;
using System.Linq;

namespace Library.Infrastructure.OperationSystem
{
    public class OsInfoProvider : IOsInfoProvider
    {
        public string GetName() => Environment.OSVersion.VersionString;

        /// <summary>
        /// What Windows names the processor, else the model name of /proc/cpuinfo, else an empty name.
        /// </summary>
        public string GetProcessorName() =>
            Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER")
            ?? (File.Exists("/proc/cpuinfo")
                ? File.ReadLines("/proc/cpuinfo").Where(line => line.StartsWith("model name", StringComparison.Ordinal)).Select(line => line.Split(':')[1].Trim()).FirstOrDefault()
                : null)
            ?? string.Empty;
    }
}
