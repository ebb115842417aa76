using Library.Domain.Models;
using GalaSoft.MvvmLight;

namespace Library.Logic.VendorFilter.Models
{
    public class MarkVendor : ObservableObject
    {
        private VendorItem _vendor;
        public VendorItem Vendor
        {
            get => _vendor;
            set => Set(ref _vendor, value);
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set => Set(ref _isChecked, value);
        }
    }
}
