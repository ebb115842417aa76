/*
 * Observable image entry that pairs a full image string and a small image string with an id, a
 * sort value, an index, a label and a selection flag. Each setter goes through MvvmLight's Set, so
 * PropertyChanged fires only when the value really changes.
 */
namespace Library.Domain.Models
{
    using GalaSoft.MvvmLight;

    public class ItemImage : ObservableObject
    {
        private int _id;
        private int _sort;
        private string _image;
        private string _smallImage;
        private int _index;
        private string _label;
        private bool _isSelected;

        public int Id
        {
            get { return this._id; }
            set { this.Set(ref this._id, value); }
        }

        /// <summary>
        /// Sort and Index are separate integers, and neither setter adjusts the other or any other
        /// image.
        /// </summary>
        public int Sort
        {
            get { return this._sort; }
            set { this.Set(ref this._sort, value); }
        }

        public string Image
        {
            get { return this._image; }
            set { this.Set(ref this._image, value); }
        }

        public string SmallImage
        {
            get { return this._smallImage; }
            set { this.Set(ref this._smallImage, value); }
        }

        public int Index
        {
            get { return this._index; }
            set { this.Set(ref this._index, value); }
        }

        public string Label
        {
            get { return this._label; }
            set { this.Set(ref this._label, value); }
        }

        public bool IsSelected
        {
            get { return this._isSelected; }
            set { this.Set(ref this._isSelected, value); }
        }
    }
}
