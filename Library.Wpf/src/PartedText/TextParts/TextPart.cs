namespace Library.Wpf.PartedText.TextParts
{
    public class TextPart : TextPartBase
    {
        public TextPart(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
