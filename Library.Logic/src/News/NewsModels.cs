namespace Library.Logic.News;

using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Library.Wpf.PartedText;


/// <summary>
/// Combined news object containing news for pop-up, horizontal and modal windows
/// </summary>
public class TypedNewsInfo
{
    /// <summary>
    /// News to display in a modal window
    /// </summary>
    public NewsInfo? ModalNewsInfo { get; }
    
    /// <summary>
    /// News for displaying in the pop-up window
    /// </summary>
    public NewsInfo? PopupNewsInfo { get; }
    
    /// <summary>
    /// News for display in the horizontal window
    /// </summary>
    public NewsInfo? HorizontalNewsInfo { get; }

    /// <inheritdoc cref="TypedNewsInfo" />
    public TypedNewsInfo(
        NewsInfo? modalNewsInfo,
        NewsInfo? popupNewsInfo,
        NewsInfo? horizontalNewsInfo)
    {
        // Any of the three may be null, meaning no news of that kind is to be shown.
        ModalNewsInfo = modalNewsInfo;
        PopupNewsInfo = popupNewsInfo;
        HorizontalNewsInfo = horizontalNewsInfo;
    }
}

/// <summary>
/// News object.
/// </summary>
public class NewsInfo
{
    /// <summary>
    /// Unique index of the news
    /// </summary>
    public int Index { get; }

    /// <summary>
    /// The name of the image associated with the news
    /// </summary>
    public string Image { get; }

    /// <summary>
    /// News text
    /// </summary>
    public IReadOnlyCollection<TextPartBase> Description { get; }

    /// <summary>
    /// English text
    /// </summary>
    public IReadOnlyCollection<TextPartBase> EnglishDescription { get; }

    /// <summary>
    /// Show news at application startup
    /// </summary>
    public bool IsCritical { get; }
    
    /// <summary>
    /// Offer to install updates
    /// </summary>
    public bool IsMaintenance { get; }

    /// <summary>
    /// News display delay
    /// </summary>
    public int Delay { get; set; }
    
    /// <summary>
    /// Show news before closing the app
    /// </summary>
    public bool IsShowOnExit { get; }

    /// <summary>
    /// Associated with news buttons
    /// </summary>
    public ICollection<NewsButtonInfo> Buttons { get; }

    /// <inheritdoc cref="NewsInfo" />
    public NewsInfo(
        int index,
        string image,
        IReadOnlyCollection<TextPartBase> description,
        IReadOnlyCollection<TextPartBase> englishDescription,
        bool isCritical,
        bool isMaintenance,
        int delay,
        bool isShowOnExit,
        ICollection<NewsButtonInfo> buttons
    )
    {
        Index = index;
        Image = image;
        Description = description;
        EnglishDescription = englishDescription;
        IsCritical = isCritical;
        IsMaintenance = isMaintenance;
        // Delay is the only settable property, so it can be changed after construction while the
        // rest stay fixed.
        Delay = delay;
        IsShowOnExit = isShowOnExit;
        // The collection is stored as given, not copied, so changes made to it by the caller are
        // seen through Buttons.
        Buttons = buttons;
    }
}

/// <summary>
/// Contains news button information.
/// </summary>
public class NewsButtonInfo
{
    /// <summary>
    /// Text on the button
    /// </summary>
    public string Text { get; }
    
    /// <summary>
    /// Web address for redirect
    /// </summary>
    public string Uri { get; }
    
    /// <inheritdoc cref="NewsButtonInfo" />
    public NewsButtonInfo(string text, string uri)
    {
        // Both values are stored as given; the constructor does not check the address.
        Text = text;
        Uri = uri;
    }
}
