/*
 * Plain holder of three settable flags; nothing here links one flag to another.
 */
namespace Library.Services.Items.Data
{
    public class UploadItemProgress
    {
        public bool IsItemUpload { get; set; }
        public bool IsItemSent { get; set; }
        public bool IsItemDataSent { get; set; }
    }
}
