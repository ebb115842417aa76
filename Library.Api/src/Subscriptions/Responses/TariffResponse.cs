using System.Collections.Generic;

namespace Library.Api.Subscriptions.Responses
{
    /// <summary>
    /// A tariff with its terms and its discounts on item prices; either list may be null.
    /// </summary>
    public class TariffResponse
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

        public IEnumerable<TariffTermResponse> TariffTerms { get; set; }

        public IEnumerable<ItemDiscountResponse> ItemDiscounts { get; set; }
    }
}
