/*
 * Recovers UTM campaign parameters from the installer's file name, whose full path is read from an
 * app-settings registry value. The name without its extension is cut at underscores, and the
 * segments are tried in order until one holds a base64 run that decodes to at least five
 * '~'-separated fields. Every failure comes back as a faulted TryResult rather than a thrown
 * exception.
 */
using Library.Analytics.Amplitude.Providers;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.OS.Registry;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Library.Analytics.Impl.Amplitude.Providers
{
    public class UtmParametersProvider : IUtmParametersProvider
    {
        /// <summary>
        /// The pattern is not anchored: it captures the first run of three or more base64
        /// characters in a segment, followed by up to three '=' signs.
        /// </summary>
        private const string InstallerNameWithBase64Pattern = @"(?<base64>([A-Za-z0-9+\/]{3,}){1}={0,3})";
        private const string InstallerFullPathRegKeyName = "InstallerFullPath";

        private readonly IRegistryAppSettingsProvider _registryAppSettingsProvider;

        public UtmParametersProvider(IRegistryAppSettingsProvider registryAppSettingsProvider)
        {
            _registryAppSettingsProvider = registryAppSettingsProvider;
        }
        
        public TryResult<UtmParameters> GetUtmParameters()
        {
            try
            {
                //NOTE: This expects Advanced installer to put the installer full path into the registry, with the encoded data as one of the '_' separated parts of the file name
                TryGetResult<string> getPath = _registryAppSettingsProvider.TryGetValue(InstallerFullPathRegKeyName);

                if (!getPath.IsFound)
                {
                    return new Exception($"{InstallerFullPathRegKeyName} not found").ToFailedTryResult();
                }

                string filename = Path.GetFileNameWithoutExtension(getPath.Value);

                // Empty pieces are dropped, so "Setup__x" gives just "Setup" and "x".
                string[] filenameSplit = filename.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

                // Select is lazy, so decoding stops at the first segment that yields parameters.
                UtmParameters utmParams = filenameSplit.Select(DecodeUtmParameters).FirstOrDefault(w => w != null);

                return (utmParams != null) ? utmParams : 
                                             new Exception("No encoded data").ToFailedTryResult();
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }

        private static UtmParameters DecodeUtmParameters(string encodedString)
        {
            try
            {
                Match match = Regex.Match(encodedString, InstallerNameWithBase64Pattern);
                if (!match.Success)
                {
                    return null;
                }

                string base64String = match.Groups["base64"].Value;

                // The captured text is padded with '=' to a multiple of four, for example a length
                // of 6 gets (4 - 2) % 4 = 2 signs and a length of 8 gets none.
                byte[] data = Convert.FromBase64String(base64String.PadRight(base64String.Length + (4 - (base64String.Length % 4)) % 4, '='));
                string decodedString = HttpUtility.UrlDecode(Encoding.UTF8.GetString(data));

                // With fewer than five fields the indexing below throws and the catch returns
                // null; extra fields are ignored apart from being kept in DecodedString.
                string[] decodedSplitString = decodedString.Split('~');

                return new UtmParameters
                {
                    UtmSource = decodedSplitString[0],
                    UtmMedium = decodedSplitString[1],
                    UtmCampaign = decodedSplitString[2],
                    UtmContent = decodedSplitString[3],
                    UtmTerm = decodedSplitString[4],
                    DecodedString = decodedString
                };
            }
            catch
            {
                // Null here sends GetUtmParameters on to the next file-name segment.
                return null;
            }
        }

    }
}
