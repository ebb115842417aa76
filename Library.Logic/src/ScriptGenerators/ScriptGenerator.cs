/*
 * Builds a script for a library item by filling placeholders in a template file from the Scripts
 * folder under the application base directory. The result is saved as a uniquely named .ms file in
 * the system temp folder. GenerateAsync wraps GenerateInternalAsync, so both thrown and returned
 * failures reach the caller as a failed TryResult. The internal method checks the item type, the
 * template file, the cache folder and the item's relative path in that order, and stops at the
 * first failure. Only after all four checks pass does it read the template and write the script.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Library.Data.CacheFolderProvider;
using Library.Data.Extensions;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.Exceptions;
using Library.Logic.ScriptGenerators.Enums;


namespace Library.Logic.ScriptGenerators
{
    public class ScriptGenerator : IScriptGenerator
    {
        private const string ScriptName = "MaxTemplate.ms";
        private const string ScriptDirectoryName = "Scripts";

        private readonly ICacheFolderProvider _cacheFolderProvider;

        /// <summary>
        /// Both paths are fixed at construction. The template folder follows the application base
        /// directory, not the current working directory.
        /// </summary>
        private readonly string _tempDirectory;
        private readonly string _templatesDirectory;


        public ScriptGenerator(ICacheFolderProvider cacheFolderProvider)
        {
            _cacheFolderProvider = cacheFolderProvider;

            _tempDirectory = Path.GetTempPath();
            _templatesDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ScriptDirectoryName);
        }


        public async Task<TryResult<string>> GenerateAsync(ModelItem item, ItemUseType itemUseType)
        {
            try
            {
                return await GenerateInternalAsync(item, itemUseType).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Catches anything thrown below, including file IO errors and the
                // ArgumentOutOfRangeException from ToStringForScript.
                return new ScriptGeneratorException("Unhandled exception", e).ToFailedTryResult<string>();
            }
        }

        private async Task<TryResult<string>> GenerateInternalAsync(ModelItem item, ItemUseType itemUseType)
        {
            // Only these four item types get a script. Any other type returns a failed result
            // before any file is touched.
            switch (item.Type)
            {
                case ItemType.Model:
                case ItemType.Material:
                case ItemType.Bitmap:
                case ItemType.Script:
                    break;

                default:
                    return new ScriptGeneratorException($"Script generation is not supported for item type: {item.Type}").ToFailedTryResult<string>();
            }


            string templatePath = Path.Combine(_templatesDirectory, ScriptName);
            if (!File.Exists(templatePath))
            {
                return new ScriptGeneratorException("Template file not found: " + templatePath).ToFailedTryResult<string>();
            }


            TryResult<string> cacheFolderResult = await _cacheFolderProvider.GetFolderAsync().ConfigureAwait(false);
            if (cacheFolderResult.IsFaulted)
            {
                return cacheFolderResult.ChangePayload<string>();
            }

            TryResult<string> relativeFilePathResult = item.GetRelativeFilePath(cacheFolderResult.Value);
            if (relativeFilePathResult.IsFaulted)
            {
                return relativeFilePathResult.ChangePayload<string>();
            }


            string baseScript = File.ReadAllText(templatePath);
            // Replace is literal and replaces every occurrence. A placeholder missing from the
            // template is simply skipped, and the values are inserted without any escaping.
            string filledScript = baseScript
                .Replace("{Path}", relativeFilePathResult.Value)
                .Replace("{Type}", item.Type.ToString())
                .Replace("{ItemUseType}", ToStringForScript(itemUseType))
                .Replace("{AdditionalData}", item.GetMappingValue().ToString());
            // A new Guid per call gives every script its own file name, for example
            // LibraryScript_<guid>.ms.
            string scriptFilePath = Path.Combine(_tempDirectory, $"LibraryScript_{Guid.NewGuid()}.ms");

            File.WriteAllText(scriptFilePath, filledScript);

            // The string converts implicitly to a successful TryResult holding the script path.
            return scriptFilePath;
        }

        /// <summary>
        /// Maps each use type to the keyword inserted for {ItemUseType}. An unlisted value throws,
        /// and GenerateAsync turns that into a failed result.
        /// </summary>
        private static string ToStringForScript(ItemUseType itemUseType)
        {
            switch (itemUseType)
            {
                case ItemUseType.DragAndDrop: return "drop";
                case ItemUseType.SendTo3dsMax: return "send";
                case ItemUseType.EnvironmentMap: return "environment";
                case ItemUseType.ToSelectedObjects: return "toSel";
                case ItemUseType.ToSlateMaterialEditor: return "toSlate";
                case ItemUseType.ToCompactMaterialEditor: return "toCompact";

                default:
                    throw new ArgumentOutOfRangeException(nameof(itemUseType), itemUseType, null);
            }
        }
    }
}
