/*
 * Pairs a collection Id with its UpdatedAt time, a lighter form of CollectionDto.
 */
using System;
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class CollectionInfoDto
    {
        public int Id { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
