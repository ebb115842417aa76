/*
 * Extra properties of an item, nested as ItemResponse.CustomProps. Every scalar here is nullable,
 * and texture files come as objects rather than the separate arrays that ItemUploadRequest sends.
 */
using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class ItemCustomPropsResponse
    {
        public string SuggestedVendorName { get; set; }
        public string SuggestedCategoryName { get; set; }
        public string RejectedDescription { get; set; }
        public int? TextureImageDepth { get; set; }
        public int? TextureImageWidth { get; set; }
        public int? TextureImageHeight { get; set; }
        public int? TextureType { get; set; }
        public ItemCustomPropsTextureFileResponse[] TextureFiles { get; set; }
    }
}
