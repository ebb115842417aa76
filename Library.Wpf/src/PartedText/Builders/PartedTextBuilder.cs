using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Library.Wpf.PartedText.TextParts;

namespace Library.Wpf.PartedText.Builders
{
    /// <summary>
    /// Makes every http or https address of a text that is an absolute URI a link that shows the address; the rest
    /// stays text.
    /// </summary>
    public class PartedTextBuilder : IPartedTextBuilder
    {
        private static readonly Regex Link = new Regex(@"https?://[^\s<>""]+[^\s<>"".,;:!?)]", RegexOptions.IgnoreCase);

        public IEnumerable<TextPartBase> Build(string text)
        {
            var position = 0;
            foreach (Match link in Link.Matches(text ?? string.Empty))
            {
                if (!Uri.TryCreate(link.Value, UriKind.Absolute, out _)) continue;
                if (link.Index > position) yield return new TextPart(text.Substring(position, link.Index - position));
                yield return new LinkPart(link.Value, link.Value);
                position = link.Index + link.Length;
            }

            if (position < (text?.Length ?? 0)) yield return new TextPart(text.Substring(position));
        }
    }
}
