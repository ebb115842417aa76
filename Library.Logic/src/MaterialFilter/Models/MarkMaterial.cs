/*
 * Pairs an item with a checked flag for binding, raising change notifications through Set. Two
 * instances are compared by both values so they can be matched in collections.
 */
using Library.Domain.Models;
using GalaSoft.MvvmLight;

namespace Library.Logic.MaterialFilter.Models
{
    public class MarkMaterial : ObservableObject
    {
        private ItemMaterial _itemMaterial;
        public ItemMaterial ItemMaterial
        {
            get => _itemMaterial;
            set => Set(ref _itemMaterial, value);
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set => Set(ref _isChecked, value);
        }

        public override bool Equals(object otherObj)
        {
            if (otherObj == null)
                return false;

            if (ReferenceEquals(this, otherObj))
                return true;

            if (otherObj.GetType() != this.GetType())
                return false;

            return Equals((MarkMaterial)otherObj);
        }

        private bool Equals(MarkMaterial other)
        {
            return Equals(_itemMaterial, other._itemMaterial) && _isChecked == other._isChecked;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes both fields with the multiplier 397, so objects that Equals treats as
                // equal give equal hash codes.
                return (_itemMaterial.GetHashCode() * 397) ^ _isChecked.GetHashCode();
            }
        }
    }
}
