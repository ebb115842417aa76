/*
 * Counts and a last update time. PartsCount and TotalCount are plain ints, so an absent value
 * reads as 0.
 */
using System;

using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class InfoResponse
    {
        public int PartsCount { get; set; }
        public int TotalCount { get; set; }
        public DateTime LastUpdateAt { get; set; }
    }
}
