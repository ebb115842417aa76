namespace Library.Api.Subscriptions.Responses
{
    /// <summary>
    /// One term of a tariff: its price, length and drops.
    /// </summary>
    public class TariffTermResponse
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
