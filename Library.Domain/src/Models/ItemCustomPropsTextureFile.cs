/*
 * One texture file entry as held in ItemCustomProps.TextureFiles, with an optional sort position,
 * image depth and texture type. Every property notifies through MvvmLight's Set.
 */
namespace Library.Domain.Models
{
    using GalaSoft.MvvmLight;

    public class ItemCustomPropsTextureFile : ObservableObject
    {
        private int? _sort;
        private string _fileName;
        private int? _imageDepth;
        private ItemTextureType? _textureType;

        /// <summary>
        /// Nullable, so an entry may carry no sort position at all, and nothing here orders the
        /// array by it.
        /// </summary>
        public int? Sort
        {
            get { return this._sort; }
            set { this.Set(ref this._sort, value); }
        }

        public string FileName
        {
            get { return this._fileName; }
            set { this.Set(ref this._fileName, value); }
        }
        
        public int? ImageDepth
        {
            get { return this._imageDepth; }
            set { this.Set(ref this._imageDepth, value); }
        }

        public ItemTextureType? TextureType
        {
            get { return this._textureType; }
            set { this.Set(ref this._textureType, value); }
        }
    }
}
