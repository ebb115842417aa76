namespace Library.Domain.Models
{
    using GalaSoft.MvvmLight;

    /// <summary>
    /// Picture of a category, for bound category lists.
    /// </summary>
    public class CategoryImage : ObservableObject
    {
        private string _smallImage;

        public string SmallImage
        {
            get { return this._smallImage; }
            set { this.Set(ref this._smallImage, value); }
        }
    }
}
