/*
 * Carries an item between layers with typed fields: the enums ItemType, ItemForm, ItemRender and
 * ItemMapping, a material array, a float Dimensions array, and nested images and custom props. The
 * Item entity stores the same data as ints and strings instead, so any mapping between the two
 * must convert each of these fields.
 */
using Library.Domain.Models;
using System;
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class ItemDto
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string EnglishName { get; set; }

        public string Url { get; set; }

        public int VendorId { get; set; }

        public ItemType ItemType { get; set; }

        public ItemForm ItemForm { get; set; }

        public ItemRender ItemRender { get; set; }

        public ItemMapping ItemMapping { get; set; }

        public ItemMaterial[] ItemMaterials { get; set; }

        public int CategoryId { get; set; }

        public string Description { get; set; }

        public bool ForRegistered { get; set; }

        public bool IsProfessional { get; set; }

        public bool IsActive { get; set; }

        public bool IsOnModeration { get; set; }

        public bool IsOwned { get; set; }

        public DateTime CreatedAt { get; set; }

        public string CreatedBy { get; set; }

        public int Version { get; set; }

        public string Hash { get; set; }

        /// <summary>
        /// A null, zero or negative price all count as unpriced when ModelItem derives IsFree and
        /// Label.
        /// </summary>
        public decimal? Price { get; set; }

        public long Size { get; set; }

        public float[] Dimensions { get; set; }

        public int Grade { get; set; }

        public int TrianglesNumber { get; set; }

        public int Touches { get; set; }

        public ImageDto[] AdditionalImages { get; set; }

        public ItemCustomPropsDto CustomProps { get; set; }
    }
}
