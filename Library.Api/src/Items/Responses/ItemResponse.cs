/*
 * Full item as returned by the items routes. Unlike in ItemUploadRequest, its numeric and flag
 * fields are non-nullable, so a missing value deserializes to 0 or false; Price is the only
 * nullable scalar. Custom and texture data sit under CustomProps.
 */
using System;

using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class ItemResponse
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string EnglishName { get; set; }
        public string Url { get; set; }
        public int VendorId { get; set; }
        public int ItemType { get; set; }
        public int ItemForm { get; set; }
        public int ItemRender { get; set; }
        public int ItemMapping { get; set; }
        public int[] ItemMaterials { get; set; }
        public int CategoryId { get; set; }
        public string Description { get; set; }
        public bool ForRegistered { get; set; }
        public bool IsProfessional { get; set; }
        public bool IsActive { get; set; }
        public bool IsOnModeration { get; set; }
        /// <summary>
        /// IsOwned, CreatedAt, CreatedBy, Version and Touches appear only on the response, not in
        /// ItemUploadRequest.
        /// </summary>
        public bool IsOwned { get; set; }
        public DateTime CreatedAt { get; set; }
        public string CreatedBy { get; set; }
        public int Version { get; set; }
        public string Hash { get; set; }
        public decimal? Price { get; set; }
        public long Size { get; set; }
        public float[] Dimensions { get; set; }
        public int Grade { get; set; }
        public int TrianglesNumber { get; set; }
        public int Touches { get; set; }
        public ImageResponse[] Images { get; set; }
        public ItemCustomPropsResponse CustomProps { get; set; }
    }
}
