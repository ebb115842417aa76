namespace Library.Wpf.PartedText
{
    /// <summary>
    /// A piece of a text that is shown in its own way.
    /// </summary>
    public abstract class TextPartBase
    {
    }
}
