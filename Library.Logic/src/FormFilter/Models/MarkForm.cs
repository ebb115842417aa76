/*
 * Pairs an ItemForm with a checked flag as an observable object whose setters raise property
 * change notifications through Set. Equality and hashing are value based, built from both fields,
 * so two separate instances with equal forms and the same checked state count as equal in
 * collections and lookups.
 */
using Library.Domain.Models;
using GalaSoft.MvvmLight;

namespace Library.Logic.FormFilter.Models
{
    public class MarkForm : ObservableObject
    {
        private ItemForm _itemForm;
        private bool _isChecked;

        public ItemForm ItemForm
        {
            get => _itemForm;
            set => Set(ref _itemForm, value);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => Set(ref _isChecked, value);
        }

        public override bool Equals(object otherObj)
        {
            if (otherObj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, otherObj))
            {
                return true;
            }

            // An exact type match is required, so an instance of a derived type never equals a
            // plain MarkForm.
            if (otherObj.GetType() != GetType())
            {
                return false;
            }

            return Equals((MarkForm)otherObj);
        }

        private bool Equals(MarkForm other)
        {
            // The static object.Equals tolerates a null _itemForm on either side before deferring
            // to ItemForm's own equality.
            return Equals(_itemForm, other._itemForm) && _isChecked == other._isChecked;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the two field hashes by multiplying the first by 397 and XOR-ing the
                // second; unchecked lets the multiplication wrap instead of throwing on overflow.
                return (_itemForm.GetHashCode() * 397) ^ _isChecked.GetHashCode();
            }
        }
    }
}
