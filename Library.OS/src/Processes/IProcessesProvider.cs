using System.Diagnostics;
using Library.Infrastructure;

namespace Library.OS.Processes
{
    public interface IProcessesProvider
    {
        /// <summary>
        /// The running processes of that name.
        /// </summary>
        TryResult<Process[]> GetProcesses(string processName);
    }
}
