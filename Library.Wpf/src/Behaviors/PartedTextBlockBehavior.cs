/*
 * Supplies an attached PartedText property for a TextBlock. Each time the sequence of parts
 * changes, the block's inlines are rebuilt: plain parts become text and link parts become
 * hyperlinks that open their address as a process. The class is not itself a behavior; it only
 * owns the attached property and its accessors.
 */
namespace Library.Wpf.Behaviors;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using Microsoft.Xaml.Behaviors;
using PartedText;
using PartedText.TextParts;

public class PartedTextBlockBehavior
{
    public static readonly DependencyProperty PartedTextProperty =
        DependencyProperty.RegisterAttached(
            name: "PartedText",
            propertyType: typeof(IEnumerable<TextPartBase>),
            ownerType: typeof(PartedTextBlockBehavior),
            defaultMetadata: new UIPropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: OnPartedTextChanged));

    public static IEnumerable<TextPartBase> GetPartedText(
            DependencyObject obj)
        => (IEnumerable<TextPartBase>)obj.GetValue(PartedTextProperty);

    public static void SetPartedText(
        DependencyObject obj,
        IEnumerable<TextPartBase> partedText)
        => obj.SetValue(
            PartedTextProperty,
            partedText);

    private static void OnPartedTextChanged(
        object sender,
        DependencyPropertyChangedEventArgs e)
    {
        // Values set on any other kind of element are ignored.
        if (sender is not TextBlock textBlock)
        {
            return;
        }

        // Clearing comes before the null check, so setting null empties the block instead of
        // leaving the previous parts.
        textBlock.Inlines.Clear();

        if (e.NewValue is not IEnumerable<TextPartBase> parts)
        {
            return;
        }

        // Parts are appended in sequence order, and a TextPartBase that is neither a TextPart nor
        // a LinkPart is skipped.
        foreach (TextPartBase currentPart in parts)
        {
            switch (currentPart)
            {
                case TextPart textPart:
                    AppendTextToDescription(
                        textBlock,
                        textPart.Text);

                    break;
                case LinkPart linkPart:
                    AppendLinkToDescription(
                        textBlock,
                        linkPart.Link,
                        linkPart.Text);
                    break;
            }
        }
    }

    private static void AppendTextToDescription(
        TextBlock textBlock,
        string text)
    {
        textBlock.Inlines.Add(text);
    }

    private static void AppendLinkToDescription(
        TextBlock textBlock,
        string link,
        string text)
    {
        // The link must be an absolute URI, or the Uri constructor throws partway through the
        // rebuild, leaving only the parts added so far.
        Hyperlink linkHyperlink = new Hyperlink
        {
            NavigateUri = new Uri(
                link,
                UriKind.Absolute)
        };

        linkHyperlink.RequestNavigate += HyperlinkRequestNavigate;

        linkHyperlink.Inlines.Add(text);

        Interaction.GetBehaviors(linkHyperlink)
            .Add(new HandleContentElementMouseMoveBehavior());

        textBlock.Inlines.Add(linkHyperlink);
    }

    private static void HyperlinkRequestNavigate(
        object sender,
        RequestNavigateEventArgs e)
    {
        try
        {
            // Any failure to start the process is swallowed, and the event is marked handled
            // either way, so no navigation host acts on it.
            Process.Start(new ProcessStartInfo(e.Uri.ToString()));
        }
        catch
        { }

        e.Handled = true;
    }
}
