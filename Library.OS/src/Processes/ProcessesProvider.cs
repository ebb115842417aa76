using System;
using System.Diagnostics;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;

namespace Library.OS.Processes
{
    public class ProcessesProvider : IProcessesProvider
    {
        public TryResult<Process[]> GetProcesses(string processName)
        {
            try
            {
                return Process.GetProcessesByName(processName);
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }
    }
}
