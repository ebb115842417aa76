/*
 * Carries a vendor's Id, names, Url and Touches count, matching the Vendor entity field for field.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO;

public class VendorDto
{
    public int Id { get; set; }

    public string Name { get; set; }

    public string EnglishName { get; set; }

    public string Url { get; set; }

    public int Touches { get; set; }
}
