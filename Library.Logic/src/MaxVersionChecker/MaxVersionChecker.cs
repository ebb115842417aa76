/*
 * Checks a version label against one anchored pattern and reports whether it matches.
 */
using System.Text.RegularExpressions;


namespace Library.Logic.MaxVersionChecker
{
    public class MaxVersionChecker : IMaxVersionChecker
    {
        /// <summary>
        /// Matches 2010–2013 with 32bit or 64bit and 2014–2029 with 64bit only, so "2012 - 32bit"
        /// passes and "2015 - 32bit" fails.
        /// </summary>
        private const string VersionCheckPattern = "^((201[0-3] - (32|64)bit)|((201[4-9]|202[0-9]) - 64bit))$";


        public bool IsSupportedVersion(string version)
        {
            return Regex.Match(version, VersionCheckPattern).Success;
        }
    }
}
