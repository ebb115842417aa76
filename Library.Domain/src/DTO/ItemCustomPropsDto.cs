/*
 * Holds optional per-item properties: suggested vendor and category names, a rejection
 * description, and texture settings with a list of texture files. Every number is nullable, so an
 * absent value stays null instead of becoming zero.
 */
using Library.Domain.Models;
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO;
public class ItemCustomPropsDto
{
    public string SuggestedVendorName { get; set; }
    
    public string SuggestedCategoryName { get; set; }
    
    public string RejectedDescription { get; set; }
    
    public int? TextureImageDepth { get; set; }

    public int? TextureImageWidth { get; set; }

    public int? TextureImageHeight { get; set; }

    public ItemTextureType? TextureType { get; set; }

    public ItemCustomPropsTextureFileDto[] TextureFiles { get; set; }
}

/// <summary>
/// One texture file entry, carrying its own ImageDepth and TextureType next to the item-level ones.
/// </summary>
public class ItemCustomPropsTextureFileDto
{
    public int? Sort { get; set; }

    public string FileName { get; set; }

    public int? ImageDepth { get; set; }

    public ItemTextureType? TextureType { get; set; }
}
