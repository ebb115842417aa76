/*
 * Holds a Hash string and a Link string for an item model.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class ItemModelDto
    {
        public string Hash { get; set; }

        public string Link { get; set; }
    }
}
