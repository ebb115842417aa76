/*
 * Stores an item in flat form: ItemType, ItemForm, ItemRender and ItemMapping are ints, and
 * ItemMaterials, Dimensions, AdditionalImages and CustomProps are strings where ItemDto has arrays
 * or objects. State holds a download state number, and the nested DownloadingStates class names
 * those numbers by casting ItemState members, so they follow that enum's numbering.
 */
using System;
using System.Runtime.CompilerServices;

namespace Library.Domain.Entities
{
    public class Item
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

        public string ItemMaterials { get; set; }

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

        public decimal? Price { get; set; }

        public long Size { get; set; }

        public string Dimensions { get; set; }

        public int Grade { get; set; }

        public int TrianglesNumber { get; set; }

        /// <summary>
        /// Compare it with the DownloadingStates constants rather than literal numbers, since those
        /// follow ItemState if it is renumbered.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// The download states of <see cref="State"/>, as ItemState numbers them.
        /// </summary>
        public static class DownloadingStates
        {
            /// <summary>
            /// Being const, each value is copied into code that uses it when that code is compiled,
            /// so after ItemState changes every dependent assembly must be rebuilt.
            /// </summary>
            public const int NotLoaded = (int)Models.ItemState.NotCached;
            public const int GettingDownloadingLink = (int)Models.ItemState.Queued;
            public const int Downloading = (int)Models.ItemState.Downloading;
            public const int UnpackingInProgress = (int)Models.ItemState.Extraction;
            public const int AlreadyLoaded = (int)Models.ItemState.Cached;
            public const int GettingDownloadingLinkError = (int)Models.ItemState.DownloadingError;
            public const int InstallingToSoftwareError = (int)Models.ItemState.ExtractionError;
        }

        public int Touches { get; set; }

        public string AdditionalImages { get; set; }

        public string CustomProps { get; set; }
    }
}
