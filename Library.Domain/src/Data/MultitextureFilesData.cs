/*
 * Wraps the array of multitexture file entries in one object.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.Data;

public class MultitextureFilesData
{
    public MultitextureFileData[] FilesData { get; set; }
}
