/*
 * Answers whether the item with the given string Id exists.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class ItemExistDto
    {
        public string Id { get; set; }

        public bool IsItemExist { get; set; }
    }
}
