/*
 * Upload payload for an item. Every value-type field is nullable, so an unset field stays null and
 * is distinguishable from 0 or false, unlike the non-nullable counterparts in ItemResponse. The
 * suggested names, rejection text and texture settings that ItemResponse nests under CustomProps
 * are flat here, and texture file data is split into four arrays.
 */
namespace Library.Api.Items.Requests
{
    public class ItemUploadRequest
    {
        public string Name { get; set; }
        public string EnglishName { get; set; }
        public string Url { get; set; }
        public decimal? Price { get; set; }
        public int? VendorId { get; set; }
        public int? ItemType { get; set; }
        public int? ItemForm { get; set; }
        public int? ItemRender { get; set; }
        public int? ItemMapping{ get; set; }
        public int[] ItemMaterials { get; set; }
        public int? CategoryId { get; set; }
        public string Description { get; set; }
        public bool? ForRegistered { get; set; }
        public bool? IsProfessional { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsOnModeration { get; set; }
        public bool? IsEmptyAuthor { get; set; }
        public string FileLink { get; set; }
        public long? FileSize { get; set; }
        public string FileHash { get; set; }
        public int? UserGroupId { get; set; }
        public int? Grade { get; set; }
        public int? TrianglesNumber { get; set; }
        public float[] Dimensions { get; set; }
        public string[] Tags { get; set; }
        public string SuggestedVendorName { get; set; }
        public string SuggestedCategoryName { get; set; }
        public string RejectedDescription { get; set; }
        public int? TextureImageDepth { get; set; }
        public int? TextureImageWidth { get; set; }
        public int? TextureImageHeight { get; set; }
        public int? TextureType { get; set; }
        /// <summary>
        /// TextureFileSorts, TextureFileNames, TextureFileImageDepths and TextureFileTypes match by
        /// name and type the Sort, FileName, ImageDepth and TextureType of
        /// ItemCustomPropsTextureFileResponse.
        /// </summary>
        public int?[] TextureFileSorts { get; set; }
        public string[] TextureFileNames { get; set; }
        public int?[] TextureFileImageDepths { get; set; }
        public int?[] TextureFileTypes { get; set; }
        public bool? RemoveFromGroups { get; set; }
    }
}
