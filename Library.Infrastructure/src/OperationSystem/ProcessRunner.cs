using System.Diagnostics;

namespace Library.Infrastructure.OperationSystem
{
    public class ProcessRunner : IProcessRunner
    {
        public Process Start(ProcessStartInfo startInfo) => Process.Start(startInfo);
    }
}
