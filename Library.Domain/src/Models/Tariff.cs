/*
 * Describes a tariff with names and descriptions in two languages, flags for initial, extendable,
 * shown expiry and pro availability, and arrays of TariffTerm and ItemDiscount entries.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.Models
{
    public class Tariff
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string EnglishName { get; set; }
        public string Description { get; set; }
        public string EnglishDescription { get; set; }
        public bool IsInitial { get; set; }
        public bool IsExtendable { get; set; }
        public bool IsShowExpiry { get; set; }
        public bool IsProAvailable { get; set; }
        public TariffTerm[] TariffTerms { get; set; }
        public ItemDiscount[] ItemDiscounts { get; set; }
    }
}
