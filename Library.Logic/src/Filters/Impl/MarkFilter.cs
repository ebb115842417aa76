using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;

namespace Library.Logic.Filters.Impl
{
    /// <summary>
    /// A filter of values that the user checks in a list of marks; it is applied while any mark is checked.
    /// A new list keeps the checks of the values it still holds.
    /// </summary>
    public abstract class MarkFilter<TValue, TMark>
        where TMark : ObservableObject
    {
        private readonly Func<TValue, TMark> _createMark;
        private readonly Func<TMark, TValue> _getValue;
        private readonly Func<TMark, bool> _isChecked;
        private readonly Action<TMark, bool> _setChecked;
        private IReadOnlyCollection<TMark> _marks = new TMark[0];

        protected MarkFilter(Func<TValue, TMark> createMark, Func<TMark, TValue> getValue, Func<TMark, bool> isChecked, Action<TMark, bool> setChecked)
        {
            _createMark = createMark;
            _getValue = getValue;
            _isChecked = isChecked;
            _setChecked = setChecked;
        }

        public event EventHandler FilterChanged;

        protected event EventHandler MarksChanged;

        protected IReadOnlyCollection<TMark> Marks => _marks;

        public Task<bool> IsFilterAppliedAsync() => Task.FromResult(_marks.Any(_isChecked));

        protected Task<IReadOnlyCollection<TValue>> GetSelectedAsync() =>
            Task.FromResult<IReadOnlyCollection<TValue>>(_marks.Where(_isChecked).Select(_getValue).ToArray());

        protected void DeselectAll()
        {
            foreach (var mark in _marks.Where(_isChecked).ToArray()) _setChecked(mark, false);
        }

        protected void SetMarks(IEnumerable<TValue> values)
        {
            var checkedValues = new HashSet<TValue>(_marks.Where(_isChecked).Select(_getValue));
            foreach (var mark in _marks) mark.PropertyChanged -= OnMarkChanged;

            _marks = values.Distinct().Select(value =>
            {
                var mark = _createMark(value);
                _setChecked(mark, checkedValues.Contains(value));
                mark.PropertyChanged += OnMarkChanged;
                return mark;
            }).ToArray();

            MarksChanged?.Invoke(this, EventArgs.Empty);
            if (checkedValues.Count != _marks.Count(_isChecked)) FilterChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnMarkChanged(object sender, PropertyChangedEventArgs e) => FilterChanged?.Invoke(this, EventArgs.Empty);
    }
}
