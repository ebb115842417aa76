/*
 * Holds a part count, a total count and the time of the last update.
 */
using System;
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class InfoDto
    {
        public int PartsCount { get; set; }

        public int TotalCount { get; set; }

        public DateTime LastUpdateAt { get; set; }
    }
}
