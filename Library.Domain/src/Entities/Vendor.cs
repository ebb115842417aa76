/*
 * Stores a vendor's Id, names, Url and Touches count; VendorDto and VendorItem carry the same
 * fields.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.Entities;

public class Vendor
{
    public int Id { get; set; }

    public string Name { get; set; }

    public string EnglishName { get; set; }

    public string Url { get; set; }

    public int Touches { get; set; }
}
