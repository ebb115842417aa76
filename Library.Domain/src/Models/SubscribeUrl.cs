/*
 * Holds Paid and IsFirst flags with a ReturnUrl string.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.Models
{
    public class SubscribeUrl
    {
        public bool Paid { get; set; }
        public bool IsFirst { get; set; }
        public string ReturnUrl { get; set; }
    }
}
