/*
 * Pairs an item string Id with an optional double Score.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class ItemSearchDto
    {
        public string Id { get; set; }

        public double? Score { get; set; }
    }
}
