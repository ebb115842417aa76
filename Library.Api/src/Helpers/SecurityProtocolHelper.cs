/*
 * Process-wide TLS setup for ServicePointManager-based connections; call it before making
 * requests.
 */
using System.Net;

namespace Library.Api.Helpers
{
    public static class SecurityProtocolHelper
    {
        public static void Setup()
        {
            // The compound OR adds TLS 1.1 and 1.2 to whatever protocols are already enabled
            // without removing any, so repeated calls leave the same value.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }
    }
}
