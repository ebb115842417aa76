/*
 * Checks a file against an expected hash by computing the MD5 of its contents, formatting it as
 * lowercase hex, and comparing that with the given string through IsEqualsIgnoreCase. Every
 * exception, a missing file included, becomes a failed TryResult instead of propagating.
 */
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using System;
using System.IO;
using System.Security.Cryptography;

namespace Library.Logic.HashSumChecker
{
    public class HashSumChecker : IHashSumChecker
    {
        public TryResult<bool> CheckFile(string file, string hash)
        {
            try
            {
                if (!File.Exists(file))
                {
                    throw new FileNotFoundException(file);
                }

                using (var md5 = MD5.Create())
                {
                    using (var stream = File.OpenRead(file))
                    {
                        // BitConverter gives pairs like "0A-1B"; removing the dashes yields a
                        // 32-character hex string.
                        var hashStr = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                        return hashStr.IsEqualsIgnoreCase(hash);
                    }
                }
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }
    }
}
