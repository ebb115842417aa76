using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Library.Infrastructure.OperationSystem;

namespace Library.Infrastructure.Identity
{
    /// <summary>
    /// The MD5 of the machine's name, processor and system, so it stays the same between runs.
    /// </summary>
    public class IdentityProvider : IIdentityProvider
    {
        private readonly IOsInfoProvider _osInfoProvider;

        public IdentityProvider(IOsInfoProvider osInfoProvider)
        {
            _osInfoProvider = osInfoProvider;
        }

        public Task<string> GetHardwareIdAsync()
        {
            using (var md5 = MD5.Create())
            {
                var machine = string.Join("|", Environment.MachineName, _osInfoProvider.GetProcessorName(), _osInfoProvider.GetName());
                return Task.FromResult(string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(machine)).Select(b => b.ToString("x2"))));
            }
        }
    }
}
