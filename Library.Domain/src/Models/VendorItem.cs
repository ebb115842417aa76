/*
 * Observable form of a vendor, with the same fields as Vendor and VendorDto, held by
 * ModelItem.Vendor. Each setter uses Set, which raises PropertyChanged only on a real change;
 * ModelItem does not subscribe to these events, so editing a vendor recomputes nothing there.
 */
using GalaSoft.MvvmLight;
using System.Runtime.CompilerServices;

namespace Library.Domain.Models
{
    public class VendorItem : ObservableObject
    {
        private int _id;
        private string _name;
        private string _englishName;
        private string _url;
        private int _touches;

        public int Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public string EnglishName
        {
            get => _englishName;
            set => Set(ref _englishName, value);
        }

        public string Url
        {
            get => _url;
            set => Set(ref _url, value);
        }

        public int Touches
        {
            get => _touches;
            set => Set(ref _touches, value);
        }
    }
}
