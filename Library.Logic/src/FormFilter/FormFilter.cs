using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Library.Data.Providers.Items;
using Library.Domain.Models;
using Library.Logic.Filters.Impl;
using Library.Logic.FormFilter.Models;

namespace Library.Logic.FormFilter
{
    /// <summary>
    /// The forms to show; the marks are the forms of the cached items, or all forms.
    /// </summary>
    public class FormFilter : MarkFilter<ItemForm, MarkForm>, IFormFilter
    {
        private readonly IItemsProvider _itemsProvider;

        public FormFilter(IItemsProvider itemsProvider)
            : base(form => new MarkForm { ItemForm = form }, mark => mark.ItemForm, mark => mark.IsChecked, (mark, value) => mark.IsChecked = value)
        {
            _itemsProvider = itemsProvider;
            MarksChanged += (sender, e) => MarkFormCollectionChanged?.Invoke(this, e);
        }

        public event EventHandler MarkFormCollectionChanged;

        public IReadOnlyCollection<MarkForm> MarkFormCollection => Marks;

        public Task<IReadOnlyCollection<ItemForm>> GetSelectedFormsAsync() => GetSelectedAsync();

        public void DeselectAllForms() => DeselectAll();

        public async Task RefreshFormMarksAsync(CancellationToken token = default)
        {
            var items = await _itemsProvider.GetItemsAsync().ConfigureAwait(false);
            if (!items.IsFaulted) SetMarks(items.Value.Select(item => item.ItemForm).Where(form => form != ItemForm.None).OrderBy(form => form));
        }

        public Task ShowFormMarksAsync(CancellationToken token = default)
        {
            SetMarks(Enum.GetValues(typeof(ItemForm)).Cast<ItemForm>().Where(form => form != ItemForm.None));
            return Task.CompletedTask;
        }
    }
}
