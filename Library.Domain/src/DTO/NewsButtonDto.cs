/*
 * A button on a news entry: its Text and a Uri string.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class NewsButtonDto
    {
        public string Text { get; set; }

        public string Uri { get; set; }
    }
}
