using System.Collections.Generic;

namespace Library.Wpf.PartedText.Builders
{
    public interface IPartedTextBuilder
    {
        /// <summary>
        /// Cuts the text into its plain parts and its links; no parts for no text.
        /// </summary>
        IEnumerable<TextPartBase> Build(string text);
    }
}
