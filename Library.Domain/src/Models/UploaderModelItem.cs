/*
 * Observable upload form for one item. It covers names, local path and URL, vendor and category
 * ids, type, form, render, mapping and materials, price, size, grade, triangle count and
 * dimensions. It also holds flags, tags, data file and image lists, custom properties,
 * suggestions, the target server URL and the last error text. Each property goes through
 * MvvmLight's Set and so raises PropertyChanged only on a real change. Most fields are nullable,
 * which keeps null apart from zero or false, while the two replace flags default to false.
 */
namespace Library.Domain.Models
{
    using System;

    using GalaSoft.MvvmLight;

    public class UploaderModelItem : ObservableObject
    {
        private string _name;
        private string _englishName;
        private string _path;
        private string _url;
        private int? _vendorId;
        private ItemType? _type;
        private ItemForm? _itemForm;
        private ItemRender? _itemRender;
        private ItemMapping? _itemMapping;
        /// <summary>
        /// Arrays, including the string lists below, notify only when a new array is assigned;
        /// writing into an element leaves PropertyChanged silent.
        /// </summary>
        private ItemMaterial[] _itemMaterials;
        private int? _categoryId;
        private string _description;
        /// <summary>
        /// Nullable flags have three states, so null is distinct from false for ForRegistered,
        /// IsProfessional, IsActive, IsOnModeration, IsEmptyAuthor and RemoveFromGroups.
        /// </summary>
        private bool? _forRegistered;
        private bool? _isProfessional;
        private ItemState _state;
        /// <summary>
        /// Decimal avoids binary rounding of fractional amounts, and null stays apart from a price
        /// of zero.
        /// </summary>
        private decimal? _price;
        /// <summary>
        /// Long, so sizes beyond the int range fit.
        /// </summary>
        private long? _size;
        private int? _grade;
        private int? _trianglesNumber;
        /// <summary>
        /// No length is enforced, so the number of entries is whatever the caller assigns.
        /// </summary>
        private float[] _dimensions;
        /// <summary>
        /// Points to an ItemCustomProps that raises its own changes; edits inside it do not raise
        /// PropertyChanged for CustomProps here.
        /// </summary>
        private ItemCustomProps _customProps;
        private bool? _isActive;
        private bool? _isOnModeration;
        private bool? _isEmptyAuthor;
        /// <summary>
        /// Non-nullable, so both replace flags start false and cannot express an absent value.
        /// </summary>
        private bool _isReplaceModel;
        private bool _isReplaceAdditionalImages;
        private int? _userGroupId;
        private bool? _removeFromGroups;
        private string _properties;
        private string _image;
        private string[] _tags;
        private string[] _itemData;
        private string[] _additionalImages;
        private string[] _multitextureFiles;

        #region Suggestions

        /// <summary>
        /// These suggestions are separate from the same-named ones on ItemCustomProps; setting one
        /// pair does not update the other.
        /// </summary>
        private string _suggestedVendorName;
        private string _suggestedCategoryName;

        #endregion

        /// <summary>
        /// ServerUrl and LastError are ordinary notifying strings, and nothing here clears
        /// LastError when other fields change.
        /// </summary>
        private string _serverUrl;
        private string _lastError;

        public string Name
        {
            get { return this._name; }
            set { this.Set(ref this._name, value); }
        }

        public string EnglishName
        {
            get { return this._englishName; }
            set { this.Set(ref this._englishName, value); }
        }

        /// <summary>
        /// Path and Url are both plain strings. Neither setter checks or normalizes them, and
        /// setting one leaves the other untouched.
        /// </summary>
        public string Path
        {
            get { return this._path; }
            set { this.Set(ref this._path, value); }
        }

        public string Url
        {
            get { return this._url; }
            set { this.Set(ref this._url, value); }
        }

        /// <summary>
        /// VendorId and CategoryId are nullable ids. The model allows either to be null while the
        /// matching suggestion string is set, and nothing here requires one or the other.
        /// </summary>
        public int? VendorId
        {
            get { return this._vendorId; }
            set { this.Set(ref this._vendorId, value); }
        }

        public ItemType? Type
        {
            get { return this._type; }
            set { this.Set(ref this._type, value); }
        }

        public ItemForm? ItemForm
        {
            get { return this._itemForm; }
            set { this.Set(ref this._itemForm, value); }
        }

        public ItemRender? ItemRender
        {
            get { return this._itemRender; }
            set { this.Set(ref this._itemRender, value); }
        }

        public ItemMapping? ItemMapping
        {
            get { return this._itemMapping; }
            set { this.Set(ref this._itemMapping, value); }
        }
        
        public ItemMaterial[] ItemMaterials
        {
            get { return this._itemMaterials; }
            set { this.Set(ref this._itemMaterials, value); }
        }

        public int? CategoryId
        {
            get { return this._categoryId; }
            set { this.Set(ref this._categoryId, value); }
        }

        public string Description
        {
            get { return this._description; }
            set { this.Set(ref this._description, value); }
        }

        public bool? ForRegistered
        {
            get { return this._forRegistered; }
            set { this.Set(ref this._forRegistered, value); }
        }

        public bool? IsProfessional
        {
            get { return this._isProfessional; }
            set { this.Set(ref this._isProfessional, value); }
        }

        public ItemState State
        {
            get { return this._state; }
            set { this.Set(ref this._state, value); }
        }

        public decimal? Price
        {
            get { return this._price; }
            set { this.Set(ref this._price, value); }
        }

        public long? Size
        {
            get { return this._size; }
            set { this.Set(ref this._size, value); }
        }

        public int? Grade
        {
            get { return this._grade; }
            set { this.Set(ref this._grade, value); }
        }
        
        /// <summary>
        /// TrianglesNumber and Grade are nullable ints with no range check here.
        /// </summary>
        public int? TrianglesNumber
        {
            get { return this._trianglesNumber; }
            set { this.Set(ref this._trianglesNumber, value); }
        }
        
        public float[] Dimensions
        {
            get { return this._dimensions; }
            set { this.Set(ref this._dimensions, value); }
        }

        public ItemCustomProps CustomProps
        {
            get { return this._customProps; }
            set { this.Set(ref this._customProps, value); }
        }

        public bool? IsActive
        {
            get { return this._isActive; }
            set { this.Set(ref this._isActive, value); }
        }
        
        public bool? IsOnModeration
        {
            get { return this._isOnModeration; }
            set { this.Set(ref this._isOnModeration, value); }
        }

        public bool? IsEmptyAuthor
        {
            get { return this._isEmptyAuthor; }
            set { this.Set(ref this._isEmptyAuthor, value); }
        }

        /// <summary>
        /// Neither replace flag is tied to Path or AdditionalImages; they change only when
        /// assigned.
        /// </summary>
        public bool IsReplaceModel
        {
            get { return this._isReplaceModel; }
            set { this.Set(ref this._isReplaceModel, value); }
        }

        public bool IsReplaceAdditionalImages
        {
            get { return this._isReplaceAdditionalImages; }
            set { this.Set(ref this._isReplaceAdditionalImages, value); }
        }

        /// <summary>
        /// UserGroupId and RemoveFromGroups are independent; setting RemoveFromGroups does not
        /// clear UserGroupId.
        /// </summary>
        public int? UserGroupId
        {
            get { return this._userGroupId; }
            set { this.Set(ref this._userGroupId, value); }
        }

        public bool? RemoveFromGroups
        {
            get { return this._removeFromGroups; }
            set { this.Set(ref this._removeFromGroups, value); }
        }

        public string Properties
        {
            get { return this._properties; }
            set { this.Set(ref this._properties, value); }
        }

        public string Image
        {
            get { return this._image; }
            set { this.Set(ref this._image, value); }
        }

        public string[] Tags
        {
            get { return this._tags; }
            set { this.Set(ref this._tags, value); }
        }

        /// <summary>
        /// ItemData, AdditionalImages and MultitextureFiles hold string entries only; no file
        /// existence or format is checked here.
        /// </summary>
        public string[] ItemData
        {
            get { return this._itemData; }
            set { this.Set(ref this._itemData, value); }
        }

        public string[] AdditionalImages
        {
            get { return this._additionalImages; }
            set { this.Set(ref this._additionalImages, value); }
        }
        
        public string[] MultitextureFiles
        {
            get { return this._multitextureFiles; }
            set { this.Set(ref this._multitextureFiles, value); }
        }

        #region Suggestions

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

        #endregion

        public string ServerUrl
        {
            get { return this._serverUrl; }
            set { this.Set(ref this._serverUrl, value); }
        }

        public string LastError
        {
            get { return this._lastError; }
            set { this.Set(ref this._lastError, value); }
        }
    }
}
