/*
 * Carries a complaint by a user about an item; Type is a plain int here, and ItemId and UserId are
 * strings.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class ComplaintDto
    {
        public int Id { get; set; }

        public string ItemId { get; set; }

        public string UserId { get; set; }

        public int Type { get; set; }

        public string Description { get; set; }
    }
}
