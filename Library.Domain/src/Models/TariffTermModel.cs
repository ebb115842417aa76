/*
 * Observable view of one tariff term: its id and localized names, several whole-number price
 * figures, the term length, an end date, an unlimited flag, optional drop limits and an optional
 * discount with texts in two languages. Every property notifies through MvvmLight's Set. No setter
 * derives or checks another, so whoever fills the model must keep the figures consistent.
 */
namespace Library.Domain.Models
{
    using System;
    using GalaSoft.MvvmLight;

    public class TariffTermModel : ObservableObject
    {
        private int _termId;

        private string _name;

        private string _englishName;

        /// <summary>
        /// Prices here are int while TariffTerm.Price is decimal, so copying from a TariffTerm
        /// needs an explicit conversion, which drops any fractional part.
        /// </summary>
        private int _price;
        
        /// <summary>
        /// PriceInMonth, PriceByMonths, PriceBenefit, PriceBenefitPercent and PriceWithoutDiscount
        /// are stored as given; setting Price does not refresh any of them.
        /// </summary>
        private int _priceInMonth;

        private int _priceByMonths;

        private int _priceBenefit;

        private int _priceBenefitPercent;

        private int _priceWithoutDiscount;

        private int _term;

        /// <summary>
        /// Holds DateTime.MinValue until assigned, since DateTime is a value type.
        /// </summary>
        private DateTime _until;

        /// <summary>
        /// Kept apart from TotalDrops and DailyDrops; setting it true does not clear those limits.
        /// </summary>
        private bool _isUnLimit;

        private int? _totalDrops;

        private int? _dailyDrops;

        /// <summary>
        /// Nullable, so a term without a discount holds null rather than zero. The two description
        /// strings are likewise independent of it.
        /// </summary>
        private int? _discount;

        private string _discountDescription;

        private string _discountDescriptionEn;

        public int TermId
        {
            get { return this._termId; }
            set { this.Set(ref this._termId, value); }
        }

        public string Name
        {
            get { return this._name; }
            set { this.Set(ref this._name, value); }
        }

        public string EnglishName
        {
            get { return this._englishName; }
            set { this.Set(ref this._englishName, value); }
        }

        public int Price
        {
            get { return this._price; }
            set { this.Set(ref this._price, value); }
        }

        public int PriceInMonth
        {
            get { return this._priceInMonth; }
            set { this.Set(ref this._priceInMonth, value); }
        }
        
        public int PriceByMonths
        {
            get { return this._priceByMonths; }
            set { this.Set(ref this._priceByMonths, value); }
        }
        
        public int PriceBenefit
        {
            get { return this._priceBenefit; }
            set { this.Set(ref this._priceBenefit, value); }
        }
        
        public int PriceBenefitPercent
        {
            get { return this._priceBenefitPercent; }
            set { this.Set(ref this._priceBenefitPercent, value); }
        }
        
        public int PriceWithoutDiscount
        {
            get { return this._priceWithoutDiscount; }
            set { this.Set(ref this._priceWithoutDiscount, value); }
        }

        public int Term
        {
            get { return this._term; }
            set { this.Set(ref this._term, value); }
        }

        public DateTime Until
        {
            get { return this._until; }
            set { this.Set(ref this._until, value); }
        }

        public bool IsUnLimit
        {
            get { return this._isUnLimit; }
            set { this.Set(ref this._isUnLimit, value); }
        }

        public int? TotalDrops
        {
            get { return this._totalDrops; }
            set { this.Set(ref this._totalDrops, value); }
        }

        public int? DailyDrops
        {
            get { return this._dailyDrops; }
            set { this.Set(ref this._dailyDrops, value); }
        }

        public int? Discount
        {
            get { return this._discount; }
            set { this.Set(ref this._discount, value); }
        }

        public string DiscountDescription
        {
            get { return this._discountDescription; }
            set { this.Set(ref this._discountDescription, value); }
        }

        public string DiscountDescriptionEn
        {
            get { return this._discountDescriptionEn; }
            set { this.Set(ref this._discountDescriptionEn, value); }
        }
    }
}
