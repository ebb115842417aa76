using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Library.Services.CryptHelper
{
    public class CryptHelper : ICryptHelper
    {
        /// <summary>
        /// Returns the MD5 digest as 32 lowercase hex characters without separators.
        /// </summary>
        public string CalcHash(byte[] content)
        {
            using var md5 = MD5.Create();
            return BitConverter.ToString(md5.ComputeHash(content))
                .Replace("-", "")
                .ToLowerInvariant();
        }
        
        /// <summary>
        /// Encodes the input as UTF-8 before hashing, so ASCII input hashes as it always did and
        /// other characters keep their own bytes.
        /// </summary>
        public byte[] HashString(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                return md5.ComputeHash(inputBytes);
            }
        }

        /// <summary>
        /// Produces uppercase hex, unlike the lowercase output of CalcHash; compare results from
        /// the two case-insensitively.
        /// </summary>
        public string ArrayToString(byte[] array)
        {
            return array.Aggregate(new StringBuilder(), (sb, t) => sb.Append(t.ToString("X2"))).ToString();
        }

    }
}
