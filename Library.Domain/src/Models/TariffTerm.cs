/*
 * Plain tariff term with a decimal price, a term length and optional total and daily drop limits.
 * The nullable limits keep null apart from zero, and nothing notifies on change.
 */
namespace Library.Domain.Models
{
    public class TariffTerm
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string EnglishName { get; set; }

        public decimal Price { get; set; }

        public int Term { get; set; }

        public int? TotalDrops { get; set; }

        public int? DailyDrops { get; set; }

        public bool IsDiscountAvailable { get; set; }
    }
}
