/*
 * Observable tariff with localized name and description, two availability flags, a collection of
 * terms and the term currently chosen. Each property notifies through MvvmLight's Set when its
 * value changes.
 */
namespace Library.Domain.Models
{
    using System.Collections.ObjectModel;
    using GalaSoft.MvvmLight;

    public class TariffModel : ObservableObject
    {
        private int _id;

        private string _name;

        private string _englishName;

        private string _description;

        private string _englishDescription;

        private bool _isProAvailable;

        private bool _isExtendableNow;

        /// <summary>
        /// Not checked against Terms, so it can hold a term absent from the collection or stay set
        /// after Terms is replaced.
        /// </summary>
        private TariffTermModel _selectedTerm;

        /// <summary>
        /// Starts null rather than as an empty collection, so readers must handle a missing list.
        /// Replacing the collection notifies through the setter, while adds and removes are
        /// reported by ObservableCollection itself.
        /// </summary>
        private ObservableCollection<TariffTermModel> _terms;

        public int Id
        {
            get { return this._id; }
            set { this.Set(ref this._id, value); }
        }

        public string Name
        {
            get { return this._name; }
            set { this.Set(ref this._name, value); }
        }

        public string EnglishName
        {
            get { return _englishName; }
            set { this.Set(ref _englishName, value); }
        }

        public string Description
        {
            get { return this._description; }
            set { this.Set(ref this._description, value); }
        }

        public string EnglishDescription
        {
            get { return this._englishDescription; }
            set { this.Set(ref this._englishDescription, value); }
        }

        public bool IsProAvailable
        {
            get { return this._isProAvailable; }
            set { this.Set(ref this._isProAvailable, value); }
        }

        public bool IsExtendableNow
        {
            get { return this._isExtendableNow; }
            set { this.Set(ref this._isExtendableNow, value); }
        }

        public TariffTermModel SelectedTerm
        {
            get { return this._selectedTerm; }
            set { this.Set(ref this._selectedTerm, value); }
        }

        public ObservableCollection<TariffTermModel> Terms
        {
            get { return this._terms; }
            set { this.Set(ref this._terms, value); }
        }

    }
}
