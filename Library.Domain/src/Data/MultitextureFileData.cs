/*
 * One texture file name with its Sort position.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.Data;

public class MultitextureFileData
{
    public int Sort { get; set; }

    public string FileName { get; set; }
}
