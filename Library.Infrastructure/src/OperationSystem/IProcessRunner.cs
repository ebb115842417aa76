using System.Diagnostics;

namespace Library.Infrastructure.OperationSystem
{
    public interface IProcessRunner
    {
        Process Start(ProcessStartInfo startInfo);
    }
}
