namespace Library.Domain.Models
{
    using System;
    using System.Collections.ObjectModel;

    using GalaSoft.MvvmLight;

    /// <summary>
    /// A collection of the user, with its items.
    /// </summary>
    public class CollectionItem : ObservableObject
    {
        private int _id;
        private string _name;
        private bool _isFixed;
        private bool _isShareLocked;
        private bool _isAddItemLocked;
        private bool _isDeleteItemLocked;
        private bool _canBeShared;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private string _ownerName;
        private ObservableCollection<CollectionModelItem> _items = new ObservableCollection<CollectionModelItem>();
        private bool _isCanBeActivated;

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

        public bool IsFixed
        {
            get { return this._isFixed; }
            set { this.Set(ref this._isFixed, value); }
        }

        public bool IsShareLocked
        {
            get { return this._isShareLocked; }
            set { this.Set(ref this._isShareLocked, value); }
        }

        public bool IsAddItemLocked
        {
            get { return this._isAddItemLocked; }
            set { this.Set(ref this._isAddItemLocked, value); }
        }

        public bool IsDeleteItemLocked
        {
            get { return this._isDeleteItemLocked; }
            set { this.Set(ref this._isDeleteItemLocked, value); }
        }

        public bool CanBeShared
        {
            get { return this._canBeShared; }
            set { this.Set(ref this._canBeShared, value); }
        }

        public DateTime CreatedAt
        {
            get { return this._createdAt; }
            set { this.Set(ref this._createdAt, value); }
        }

        public DateTime UpdatedAt
        {
            get { return this._updatedAt; }
            set { this.Set(ref this._updatedAt, value); }
        }

        public string OwnerName
        {
            get { return this._ownerName; }
            set { this.Set(ref this._ownerName, value); }
        }

        public ObservableCollection<CollectionModelItem> Items
        {
            get { return this._items; }
            set { this.Set(ref this._items, value); }
        }

        /// <summary>
        /// False for the fixed History collection, which can't be chosen as the active one.
        /// </summary>
        public bool IsCanBeActivated
        {
            get { return this._isCanBeActivated; }
            set { this.Set(ref this._isCanBeActivated, value); }
        }
    }
}
