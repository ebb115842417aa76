/*
 * Describes a news entry with its type, image, descriptions in two languages, display flags,
 * destination and delay, plus lists of buttons and UTM sources. The NewsType and
 * NewsDestinationType enums used by it are declared alongside.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class NewsDto
    {
        public int Id { get; set; }

        public int Index { get; set; }

        public NewsType Type { get; set; }

        public string Image { get; set; }

        public string Description { get; set; }

        public string EnglishDescription { get; set; }

        public bool IsCritical { get; set; }

        public bool IsMaintenance { get; set; }

        public NewsDestinationType Destination { get; set; }

        public int Delay { get; set; }

        public bool IsShowOnExit { get; set; }

        public ICollection<NewsButtonDto> Buttons { get; set; }
        
        public ICollection<NewsUtmDto> Utms { get; set; }
    }

    public enum NewsType
    {
        Modal = 0,
        Popup = 1,
        Horizontal = 2,
        New = 3,
        All = 99,
    }

    /// <summary>
    /// All is 0, the value of an unset field, while Unknown is -1.
    /// </summary>
    public enum NewsDestinationType
    {
        All = 0,
        Client = 1,
        Site = 2,
        /// <summary>
        /// A value the client does not know.
        /// </summary>
        Unknown = -1,
    }

    public class NewsUtmDto
    {
        public string Source { get; set; }
    }
}
