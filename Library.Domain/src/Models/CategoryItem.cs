/*
 * Observable node in a tree of categories. Every property raises PropertyChanged through
 * MvvmLight's Set, which also returns whether the value changed. Children live in Categories, and
 * a child can point back through Parent, though nothing here links the two. Two setters carry
 * logic: assigning ClientType re-derives IsFree, and IsExpanded refuses to turn on for a node
 * without children.
 */
namespace Library.Domain.Models
{
    using System.Collections.ObjectModel;
    using System.Linq;

    using GalaSoft.MvvmLight;

    using Library.Domain.Enums;

    public class CategoryItem : ObservableObject
    {
        private int _id;

        private string _name;

        private string _englishName;

        private int? _categoryId;

        private int? _userIndex;

        private CategoryType _type;

        private CategoryImage _mainImage;

        private ClientCategoryType _clientType;

        private bool _isFree;

        private bool _isSelected;
        private bool _isExpanded;
        private bool _isVisible;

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
            set
            {
                this.Set(ref _englishName, value);
            }
        }

        public int? CategoryId
        {
            get { return this._categoryId; }
            set { this.Set(ref this._categoryId, value); }
        }

        public int? UserIndex
        {
            get { return this._userIndex; }
            set { this.Set(ref this._userIndex, value); }
        }

        public CategoryType Type
        {
            get { return this._type; }
            set { this.Set(ref this._type, value); }
        }

        public CategoryImage MainImage
        {
            get { return this._mainImage; }
            set { this.Set(ref this._mainImage, value); }
        }
        
        public ClientCategoryType ClientType
        {
            get { return this._clientType; }
            set
            {
                // Set returns false when the new value equals the stored one, so IsFree is
                // recomputed only on a real change. A new item keeps IsFree false until ClientType
                // is given a value other than its default.
                if (this.Set(ref this._clientType, value))
                {
                    this.IsFree = CalculateIsFree(this.ClientType);
                }
            }
        }

        /// <summary>
        /// IsFree is also writable directly, so a later assignment here can disagree with
        /// ClientType until ClientType changes again.
        /// </summary>
        public bool IsFree
        {
            get
            {
                return _isFree;
            }
            set
            {
                this.Set(ref _isFree, value);
            }
        }


        public bool IsSelected
        {
            get { return this._isSelected; }
            set { this.Set(ref this._isSelected, value); }
        }
        public bool IsExpanded
        {
            get { return this._isExpanded; }
            set
            {
                // A null or empty Categories makes the null-conditional Any yield null or false,
                // neither of which equals true. So expanding a leaf is ignored, while collapsing
                // always goes through.
                if (value && this.Categories?.Any() != true)
                {
                    return;
                }
                
                this.Set(ref this._isExpanded, value);
            }
        }
        public bool IsVisible
        {
            get { return this._isVisible; }
            set { this.Set(ref this._isVisible, value); }
        }
        
        /// <summary>
        /// Plain auto-property without change notification, and it is not set when a child is added
        /// to Categories.
        /// </summary>
        public CategoryItem Parent { get; set; }

        /// <summary>
        /// Returns true only for ClientCategoryType.Free; every other value yields false.
        /// </summary>
        private static bool CalculateIsFree(ClientCategoryType clientType)
        {
            if (clientType == ClientCategoryType.Free)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Starts as an empty collection, so IsExpanded's check sees a list rather than null.
        /// Replacing it through the setter raises no notification.
        /// </summary>
        public ObservableCollection<CategoryItem> Categories { get; set; } = new ObservableCollection<CategoryItem>();
        
        public CategoryItem()
        {
        }
    }
}
