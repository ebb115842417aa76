/*
 * Holds one news item returned by NewsApi.GetNewsAsync, including its buttons and source tags.
 */
using System.Collections.Generic;

namespace Library.Api.News.Responses
{
    public class NewsResponse
    {
        public int Id { get; set; }
        public int Index { get; set; }
        /// <summary>
        /// Type and Destination are plain ints, not the NewsType and NewsDestinationType enums that
        /// NewsApi takes as filters.
        /// </summary>
        public int Type { get; set; }
        public string Image { get; set; }
        public string Description { get; set; }
        public string EnglishDescription { get; set; }
        public bool IsCritical { get; set; }
        public bool IsMaintenance { get; set; }
        public int Destination { get; set; }
        public int Delay { get; set; }
        public bool IsShowOnExit { get; set; }

        public ICollection<NewsButtonResponse> Buttons { get; set; }
        public ICollection<NewsUtmResponse> Utms { get; set; }
    }
}
