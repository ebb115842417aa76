/*
 * Keeps an item's observable state for binding and derives four values from it: IsFree, Label,
 * MappingLabel and IsSendToMaxAvailable. Each input setter calls Set and, only when Set reports a
 * real change, reruns the static Calculate methods that depend on it; the IsFree setter in turn
 * reruns CalculateLabel, so a change can cascade from Price to IsFree to Label. The Category
 * setter moves a PropertyChanged subscription from the old category to the new one, so edits to
 * the category's IsFree or Id flow back in. IsFree and IsSendToMaxAvailable have private setters,
 * while Label and MappingLabel are public but are overwritten whenever an input changes.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Library.Domain.Models
{
    public class ModelItem : ObservableObject
    {
        private string _id;
        private string _name;
        private string _englishName;
        private string _url;
        private VendorItem _vendor;
        private ItemType _type;
        private ItemForm _itemForm;
        private ItemRender _itemRender;
        private ItemMapping _itemMapping;
        private ObservableCollection<ItemMaterial> _itemMaterials;
        private CategoryItem _category;
        private string _description;
        private bool _forRegistered;
        private bool _isProfessional;
        private bool _isActive;
        private bool _isOnModeration;
        private bool _isOwned;
        private int _version;
        private int _previousVersion;
        private ItemState _state;
        private ItemLabel _label;
        private ItemMappingLabel _mappingLabel;
        private decimal? _price;
        private string _hash;
        private long _size;
        private int _grade;
        private int _trianglesNumber;
        private float[] _dimensions;
        private ItemCustomProps _customProps;
        private int _touches;
        private DateTime _createdAt;
        private string _createdBy;
        private ItemImage _mainImage;
        private int _progress;
        private bool _isFree;
        private bool _isInActiveCollection;
        private bool _isSendToMaxAvailable;
        private bool _isMenuItemOpened;
        private bool _isShowGoToSubjectCategory;
        private decimal? _priceWithDiscount;
        private int? _priceBenefitPercent;
        private ObservableCollection<ItemImage> _additionalImages;

        /// <summary>
        /// Initialized at declaration so it starts empty, not null; as an auto-property its setter
        /// raises no PropertyChanged, unlike the Set-based properties.
        /// </summary>
        public ObservableCollection<object> RemoveFromCollectionCommands { get; set; } = new();

        /// <summary>
        /// Both collections start empty rather than null, and the four derived values are computed
        /// from the field defaults, because no input setter has run yet to compute them.
        /// </summary>
        public ModelItem()
        {
            ItemMaterials = new ObservableCollection<ItemMaterial>();
            AdditionalImages = new ObservableCollection<ItemImage>();

            // With every input at its default (not owned, not professional, not for registered,
            // Price null) CalculateIsFree returns true, so a new item starts free; setting IsFree
            // already recomputes Label to Free, and the next line repeats that with the same
            // result.
            IsFree = CalculateIsFree(ForRegistered, IsProfessional, IsOwned, Price, Category?.IsFree);
            Label = CalculateLabel(IsProfessional, IsOwned, IsActive, IsOnModeration, IsFree, Price, Category?.Id);
            MappingLabel = CalculateMappingLabel(Type, ItemMapping);
            IsSendToMaxAvailable = CalculateSendToMaxAvailable(Type, State);
        }

        public string Id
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

        public VendorItem Vendor
        {
            get => _vendor;
            set => Set(ref _vendor, value);
        }

        public ItemType Type
        {
            get => _type;
            set
            {
                // Type feeds both MappingLabel and IsSendToMaxAvailable; assigning the current
                // value again makes Set return false and recomputes nothing.
                if (Set(ref _type, value))
                {
                    MappingLabel = CalculateMappingLabel(Type, ItemMapping);
                    IsSendToMaxAvailable = CalculateSendToMaxAvailable(Type, State);
                }
            }
        }

        public ItemForm ItemForm
        {
            get => _itemForm;
            set => Set(ref _itemForm, value);
        }

        public ItemRender ItemRender
        {
            get => _itemRender;
            set => Set(ref _itemRender, value);
        }

        public ItemMapping ItemMapping
        {
            get => _itemMapping;
            set
            {
                // ItemMapping feeds only MappingLabel, and only Material items read it there.
                if (Set(ref _itemMapping, value))
                    MappingLabel = CalculateMappingLabel(Type, ItemMapping);
            }
        }

        public ObservableCollection<ItemMaterial> ItemMaterials
        {
            get => _itemMaterials;
            set => Set(ref _itemMaterials, value);
        }

        public CategoryItem Category
        {
            get => _category;
            set
            {
                // The old category must be read before Set overwrites the field, or its handler
                // could not be detached; a handler left attached would keep this item reachable
                // from that category and keep recomputing it. Reassigning the same category makes
                // Set return false, so the handler is not attached twice.
                var previousValue = _category;
                if (Set(ref _category, value))
                {
                    if (previousValue != null)
                        previousValue.PropertyChanged -= CategoryPropertyChanged;

                    if (value != null)
                        value.PropertyChanged += CategoryPropertyChanged;

                    // IsFree is recomputed first, and its setter refreshes Label only when IsFree
                    // changes, so the next line is still needed when the category Id changes but
                    // IsFree does not.
                    IsFree = CalculateIsFree(ForRegistered, IsProfessional, IsOwned, Price, Category?.IsFree);
                    Label = CalculateLabel(IsProfessional, IsOwned, IsActive, IsOnModeration, IsFree, Price, Category?.Id);
                }
            }
        }

        public string Description
        {
            get => _description;
            set => Set(ref _description, value);
        }

        public bool ForRegistered
        {
            get => _forRegistered;
            set
            {
                // ForRegistered feeds only IsFree; Label follows through the IsFree setter when
                // the result changes.
                if (Set(ref _forRegistered, value))
                    IsFree = CalculateIsFree(ForRegistered, IsProfessional, IsOwned, Price, Category?.IsFree);
            }
        }

        public bool IsProfessional
        {
            get => _isProfessional;
            set
            {
                // IsProfessional feeds both calculations, so Label is recomputed here too for the
                // case where IsFree stays the same.
                if (Set(ref _isProfessional, value))
                {
                    IsFree = CalculateIsFree(ForRegistered, IsProfessional, IsOwned, Price, Category?.IsFree);
                    Label = CalculateLabel(IsProfessional, IsOwned, IsActive, IsOnModeration, IsFree, Price, Category?.Id);
                }
            }
        }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                // IsActive matters to Label only while IsOnModeration is true, where it picks
                // Moderation over Rejected.
                if (Set(ref _isActive, value))
                    Label = CalculateLabel(IsProfessional, IsOwned, IsActive, IsOnModeration, IsFree, Price, Category?.Id);
            }
        }

        public bool IsOnModeration
        {
            get => _isOnModeration;
            set
            {
                // IsOnModeration feeds only Label, and CalculateLabel checks it before any other
                // input.
                if (Set(ref _isOnModeration, value))
                    Label = CalculateLabel(IsProfessional, IsOwned, IsActive, IsOnModeration, IsFree, Price, Category?.Id);
            }
        }

        public bool IsOwned
        {
            get => _isOwned;
            set
            {
                if (Set(ref _isOwned, value))
                {
                    // Ownership forces IsFree to true and switches Label between the owned and
                    // not-owned variants, so both are recomputed.
                    IsFree = CalculateIsFree(ForRegistered, IsProfessional, IsOwned, Price, Category?.IsFree);
                    Label = CalculateLabel(IsProfessional, IsOwned, IsActive, IsOnModeration, IsFree, Price, Category?.Id);
                }
            }
        }

        public int Version
        {
            get => _version;
            set => Set(ref _version, value);
        }

        public int PreviousVersion
        {
            get => _previousVersion;
            set => Set(ref _previousVersion, value);
        }

        public ItemState State
        {
            get => _state;
            set
            {
                // State feeds only IsSendToMaxAvailable, so moving into or out of Cached flips it
                // for supported types.
                if (Set(ref _state, value))
                    IsSendToMaxAvailable = CalculateSendToMaxAvailable(Type, State);
            }
        }

        /// <summary>
        /// Public setter, but any change to an input it depends on overwrites a value assigned here
        /// directly.
        /// </summary>
        public ItemLabel Label
        {
            get => _label;
            set => Set(ref _label, value);
        }

        /// <summary>
        /// Publicly settable, yet a change to Type or ItemMapping recomputes and replaces it.
        /// </summary>
        public ItemMappingLabel MappingLabel
        {
            get => _mappingLabel;
            set => Set(ref _mappingLabel, value);
        }

        public decimal? Price
        {
            get => _price;
            set
            {
                if (Set(ref _price, value))
                {
                    // Price feeds both calculations; a null, zero or negative price counts as no
                    // price in each.
                    IsFree = CalculateIsFree(ForRegistered, IsProfessional, IsOwned, Price, Category?.IsFree);
                    Label = CalculateLabel(IsProfessional, IsOwned, IsActive, IsOnModeration, IsFree, Price, Category?.Id);
                }
            }
        }

        public string Hash
        {
            get => _hash;
            set => Set(ref _hash, value);
        }

        public long Size
        {
            get => _size;
            set => Set(ref _size, value);
        }

        public int Grade
        {
            get => _grade;
            set => Set(ref _grade, value);
        }

        public int TrianglesNumber
        {
            get => _trianglesNumber;
            set => Set(ref _trianglesNumber, value);
        }

        public float[] Dimensions
        {
            get => _dimensions;
            set => Set(ref _dimensions, value);
        }

        public ItemCustomProps CustomProps
        {
            get => _customProps;
            set => Set(ref _customProps, value);
        }

        public int Touches
        {
            get => _touches;
            set => Set(ref _touches, value);
        }

        public DateTime CreatedAt
        {
            get => _createdAt;
            set => Set(ref _createdAt, value);
        }

        public string CreatedBy
        {
            get => _createdBy;
            set => Set(ref _createdBy, value);
        }

        public ItemImage MainImage
        {
            get => _mainImage;
            set => Set(ref _mainImage, value);
        }

        public int Progress
        {
            get => _progress;
            set => Set(ref _progress, value);
        }

        public bool IsFree
        {
            get => _isFree;
            // Private because IsFree is derived; a real change recomputes Label, which takes
            // IsFree as an input.
            private set
            {
                if (Set(ref _isFree, value))
                    Label = CalculateLabel(IsProfessional, IsOwned, IsActive, IsOnModeration, IsFree, Price, Category?.Id);
            }
        }

        public bool IsInActiveCollection
        {
            get => _isInActiveCollection;
            set => Set(ref _isInActiveCollection, value);
        }

        public bool IsSendToMaxAvailable
        {
            get => _isSendToMaxAvailable;
            private set => Set(ref _isSendToMaxAvailable, value);
        }

        public bool IsMenuItemOpened
        {
            get => _isMenuItemOpened;
            set => Set(ref _isMenuItemOpened, value);
        }

        public bool IsShowGoToSubjectCategory
        {
            get => _isShowGoToSubjectCategory;
            set => Set(ref _isShowGoToSubjectCategory, value);
        }

        public decimal? PriceWithDiscount
        {
            get => _priceWithDiscount;
            set => Set(ref _priceWithDiscount, value);
        }

        public int? PriceBenefitPercent
        {
            get => _priceBenefitPercent;
            set => Set(ref _priceBenefitPercent, value);
        }

        public ObservableCollection<ItemImage> AdditionalImages
        {
            get => _additionalImages;
            set => Set(ref _additionalImages, value);
        }

        public CancellationTokenSource DownloadTokenSource { get; set; }


        /// <summary>
        /// Runs for PropertyChanged events of the current Category, which the Category setter
        /// attaches and detaches. Only the category's IsFree and Id are handled; a change to IsFree
        /// goes through the IsFree setter, which also refreshes Label. A null or empty
        /// PropertyName, which by convention means every property changed, matches neither case and
        /// recomputes nothing.
        /// </summary>
        private void CategoryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Category.IsFree):
                    IsFree = CalculateIsFree(ForRegistered, IsProfessional, IsOwned, Price, Category?.IsFree);
                    break;
                case nameof(Category.Id):
                    Label = CalculateLabel(IsProfessional, IsOwned, IsActive, IsOnModeration, IsFree, Price, Category?.Id);
                    break;
            }
        }

        /// <summary>
        /// True only for the Model (a 3ds Max scene), Stl, Ply and Tn types, and only in the Cached state.
        /// </summary>
        private static bool CalculateSendToMaxAvailable(ItemType type, ItemState state)
        {
            // Example: a Stl item stays false while Downloading and becomes true once State is set
            // to Cached; a Material item stays false in every state.
            var isTypeSupported = type == ItemType.Model ||
                                  type == ItemType.Stl ||
                                  type == ItemType.Ply ||
                                  type == ItemType.Tn;

            return isTypeSupported && state == ItemState.Cached;
        }

        /// <summary>
        /// Owned items are always free. Otherwise an item is free only with no positive price and
        /// not professional; the else below pairs with the inner if (forRegistered), so a
        /// for-registered item is free only when its category is known and free, and a null
        /// category counts as not free. Examples: owned with price 10 gives true; price 5 gives
        /// false; price null and professional gives false; price 0, for registered, category free
        /// gives true; price 0, not for registered gives true.
        /// </summary>
        private static bool CalculateIsFree(bool forRegistered, bool isProfessional, bool isOwned, decimal? price, bool? isCategoryFree)
        {
            if (isOwned)
                return true;

            if (!price.HasValue || price.Value <= 0m)
                if (!isProfessional)
                    if (forRegistered)
                        return isCategoryFree == true;
                    else
                        return true;

            return false;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: moderation, positive price,
        /// professional, free, then category Id 293. Example: owned with price 10 gives OwnedPaid
        /// even though IsFree is true for owned items. Given CalculateIsFree, only a
        /// for-registered, unpriced, non-professional item whose category is not free reaches the
        /// category check.
        /// </summary>
        private static ItemLabel CalculateLabel(bool isProfessional, bool isOwned, bool isActive, bool isOnModeration, bool isFree, decimal? price, int? categoryId)
        {
            if (isOnModeration)
                return isActive
                    ? ItemLabel.Moderation
                    : ItemLabel.Rejected;

            // A null Price compares as false here, so unpriced items fall through to the later
            // checks.
            if (price > 0m)
                return isOwned
                    ? ItemLabel.OwnedPaid
                    : ItemLabel.Paid;

            if (isProfessional)
                return isOwned
                    ? ItemLabel.OwnedPro
                    : ItemLabel.Pro;

            if (isFree)
                return isOwned
                    ? ItemLabel.OwnedFree
                    : ItemLabel.Free;

            if (categoryId == 293)
                return ItemLabel.Test;

            return ItemLabel.None;
        }

        /// <summary>
        /// Only Material and Multitexture items get a mapping label. A Material maps each known
        /// ItemMapping to the label of the same name and any other value to RealWorldMapSize, while
        /// Multitexture ignores the mapping. Example: Material with Blended gives Blended,
        /// Multitexture with Classic gives Multitexture, Model gives None.
        /// </summary>
        private static ItemMappingLabel CalculateMappingLabel(ItemType type, ItemMapping mapping)
        {
            return type switch
            {
                ItemType.Material => mapping switch
                {
                    ItemMapping.RealWorldMapSize => ItemMappingLabel.RealWorldMapSize,
                    ItemMapping.Classic => ItemMappingLabel.Classic,
                    ItemMapping.Triplanar => ItemMappingLabel.Triplanar,
                    ItemMapping.Blended => ItemMappingLabel.Blended,
                    _ => ItemMappingLabel.RealWorldMapSize
                },
                ItemType.Multitexture => ItemMappingLabel.Multitexture,
                _ => ItemMappingLabel.None
            };
        }
    }
}
