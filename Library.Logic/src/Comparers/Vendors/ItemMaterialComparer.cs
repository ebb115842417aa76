/*
 * Orders ItemMaterial values by their translated names, compared ordinally and ignoring case, with
 * translations cached per culture and material.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using Library.Domain.Models;
using Library.Logic.Localization;

namespace Library.Logic.Comparers.Vendors
{
    public class ItemMaterialComparer: IComparer<ItemMaterial>
    {
        /// <summary>
        /// Static, so every comparer instance shares it and it is never cleared; the first
        /// translation stored for a culture and material is reused even by comparers built with
        /// another ITranslationService.
        /// </summary>
        private static readonly ConcurrentDictionary<(CultureInfo CultureInfo, ItemMaterial), string> SavedTranslates = new ConcurrentDictionary<(CultureInfo, ItemMaterial), string>();
        private readonly ITranslationService _translationService;
        
        public ItemMaterialComparer(ITranslationService translationService)
        {
            _translationService = translationService;
        }

        public int Compare(ItemMaterial x, ItemMaterial y)
        {
            return string.Compare(TranslateItemMaterial(x), TranslateItemMaterial(y), StringComparison.OrdinalIgnoreCase);
        }

        private string TranslateItemMaterial(ItemMaterial itemMaterial)
        {
            // The lookup key is the type name, an underscore and the value; a member named Steel,
            // for example, gives ItemMaterial_Steel.
            return SavedTranslates.GetOrAdd((_translationService.GetCulture(), itemMaterial), info => _translationService.Translate($"{nameof(ItemMaterial)}_{info.Item2}", info.Item1));
        }
    }
}
