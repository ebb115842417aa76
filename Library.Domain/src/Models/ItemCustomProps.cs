/*
 * Observable bag of extra item properties: suggested vendor and category names, a rejection text
 * and texture settings, each raising PropertyChanged through MvvmLight's Set. The texture sizes
 * and texture type are nullable, so null stays distinct from zero or a default enum value.
 */
namespace Library.Domain.Models
{
    using GalaSoft.MvvmLight;

    public class ItemCustomProps : ObservableObject
    {
        private string _suggestedVendorName;
        private string _suggestedCategoryName;
        private string _rejectedDescription;
        private int? _textureImageDepth;
        private int? _textureImageWidth;
        private int? _textureImageHeight;
        private ItemTextureType? _textureType;
        /// <summary>
        /// Per-file texture entries, each an ItemCustomPropsTextureFile carrying its own sort
        /// value, depth and texture type.
        /// </summary>
        private ItemCustomPropsTextureFile[] _textureFiles;

        public string SuggestedVendorName
        {
            get { return this._suggestedVendorName; }
            set { this.Set(ref this._suggestedVendorName, value); }
        }
        
        public string SuggestedCategoryName
        {
            get { return this._suggestedCategoryName; }
            set { this.Set(ref this._suggestedCategoryName, value); }
        }

        public string RejectedDescription
        {
            get { return this._rejectedDescription; }
            set { this.Set(ref this._rejectedDescription, value); }
        }

        public int? TextureImageDepth
        {
            get { return this._textureImageDepth; }
            set { this.Set(ref this._textureImageDepth, value); }
        }

        public int? TextureImageWidth
        {
            get { return this._textureImageWidth; }
            set { this.Set(ref this._textureImageWidth, value); }
        }

        public int? TextureImageHeight
        {
            get { return this._textureImageHeight; }
            set { this.Set(ref this._textureImageHeight, value); }
        }

        public ItemTextureType? TextureType
        {
            get { return this._textureType; }
            set { this.Set(ref this._textureType, value); }
        }

        /// <summary>
        /// Only assigning a new array notifies; writing into an element slot does not, though each
        /// element raises its own property changes.
        /// </summary>
        public ItemCustomPropsTextureFile[] TextureFiles
        {
            get { return this._textureFiles; }
            set { this.Set(ref this._textureFiles, value); }
        }
    }
}
