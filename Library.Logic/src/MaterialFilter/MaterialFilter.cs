using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Library.Data.Providers.Items;
using Library.Domain.Models;
using Library.Logic.Comparers.Vendors;
using Library.Logic.Filters.Impl;
using Library.Logic.Localization;
using Library.Logic.MaterialFilter.Models;

namespace Library.Logic.MaterialFilter
{
    /// <summary>
    /// The materials to show, in the order of their translated names; the marks are the materials of the
    /// cached items, or all materials.
    /// </summary>
    public class MaterialFilter : MarkFilter<ItemMaterial, MarkMaterial>, IMaterialFilter
    {
        private readonly IItemsProvider _itemsProvider;
        private readonly ITranslationService _translationService;

        public MaterialFilter(IItemsProvider itemsProvider, ITranslationService translationService)
            : base(material => new MarkMaterial { ItemMaterial = material }, mark => mark.ItemMaterial, mark => mark.IsChecked, (mark, value) => mark.IsChecked = value)
        {
            _itemsProvider = itemsProvider;
            _translationService = translationService;
            MarksChanged += (sender, e) => MarkMaterialCollectionChanged?.Invoke(this, e);
        }

        public event EventHandler MarkMaterialCollectionChanged;

        public IReadOnlyCollection<MarkMaterial> MarkMaterialCollection => Marks;

        public Task<IReadOnlyCollection<ItemMaterial>> GetSelectedMaterialsAsync() => GetSelectedAsync();

        public void DeselectAllMaterials() => DeselectAll();

        public async Task RefreshMaterialMarksAsync(CancellationToken token = default)
        {
            var items = await _itemsProvider.GetItemsAsync().ConfigureAwait(false);
            if (!items.IsFaulted) SetMarks(items.Value.SelectMany(item => item.ItemMaterials).OrderBy(material => material, new ItemMaterialComparer(_translationService)));
        }

        public Task ShowMaterialMarksAsync(CancellationToken token = default)
        {
            SetMarks(Enum.GetValues(typeof(ItemMaterial)).Cast<ItemMaterial>().OrderBy(material => material, new ItemMaterialComparer(_translationService)));
            return Task.CompletedTask;
        }
    }
}
