/*
 * One texture file entry. Int32 and String are the same types as int and string, so every value
 * here may be null.
 */
using System;
using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class ItemCustomPropsTextureFileResponse
    {
        public Int32? Sort { get; set; }
        public String FileName { get; set; }
        public Int32? ImageDepth { get; set; }
        public Int32? TextureType { get; set; }
    }
}
