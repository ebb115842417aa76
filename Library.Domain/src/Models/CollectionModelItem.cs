namespace Library.Domain.Models
{
    using System;

    using GalaSoft.MvvmLight;

    /// <summary>
    /// An item in a collection, with the time it was added to it.
    /// </summary>
    public class CollectionModelItem : ObservableObject
    {
        private ModelItem _item;
        private DateTime _createdAt;

        public ModelItem Item
        {
            get { return this._item; }
            set { this.Set(ref this._item, value); }
        }

        public DateTime CreatedAt
        {
            get { return this._createdAt; }
            set { this.Set(ref this._createdAt, value); }
        }
    }
}
