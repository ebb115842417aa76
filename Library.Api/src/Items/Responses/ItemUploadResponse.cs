/*
 * Upload outcome: a Status string, the resulting ItemResponse in Result, and a message in Error.
 */
using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class ItemUploadResponse
    {
        public string Status { get; set; }
        
        public ItemResponse Result { get; set; }
        
        public string Error { get; set; }
    }
}
