namespace Library.Wpf.PartedText.TextParts
{
    /// <summary>
    /// A link with an absolute address and the text it shows.
    /// </summary>
    public class LinkPart : TextPartBase
    {
        public LinkPart(string link, string text)
        {
            Link = link;
            Text = text;
        }

        public string Link { get; }

        public string Text { get; }
    }
}
