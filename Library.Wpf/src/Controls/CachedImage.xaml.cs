/*
 * Shows an image loaded from a file path or, failing that, a default image from an application
 * resource, with a spinner while no path is set. Its attached properties form a small state
 * machine: SourcePath decides IsLoading and IsDefault, and the IsDefault callback picks which
 * loader runs. Both loaders work on the thread pool and pass their result to SetImageSource, which
 * switches to the UI thread and redraws bitmaps that are not at 96 DPI. File bytes and resource
 * frames sit in static caches that every instance shares for the life of the process.
 */
namespace Library.Wpf.Controls;

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Threading;
using Infrastructure.Extensions;

public partial class CachedImage
{
    /// <summary>
    /// Keyed by file path, this cache holds raw file bytes, so each later load of that path skips
    /// the disk. Entries stay until ClearImageCache removes them.
    /// </summary>
    private static readonly ConcurrentDictionary<string, byte[]> ImagesCache = new();

    /// <summary>
    /// Keyed by the DefaultImageUri string, this cache builds each resource frame once and reuses
    /// it for every control that shows it.
    /// </summary>
    private static readonly ConcurrentDictionary<string, BitmapFrame> AssemblyImagesCache = new();

    /// <summary>
    /// Null until first decided; true means the default image is shown, and false means the
    /// SourcePath file is shown.
    /// </summary>
    public static readonly DependencyProperty IsDefaultProperty =
        DependencyProperty.RegisterAttached(
            name: "IsDefault",
            propertyType: typeof(bool?),
            ownerType: typeof(CachedImage),
            defaultMetadata: new PropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: IsDefaultPropertyChanged));

    /// <summary>
    /// Null until first decided; true shows the spinner, and false collapses it.
    /// </summary>
    public static readonly DependencyProperty IsLoadingProperty =
        DependencyProperty.RegisterAttached(
            name: "IsLoading",
            propertyType: typeof(bool?),
            ownerType: typeof(CachedImage),
            defaultMetadata: new PropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: IsLoadingPropertyChanged));

    public static readonly DependencyProperty SourcePathProperty =
        DependencyProperty.RegisterAttached(
            name: "SourcePath",
            propertyType: typeof(string),
            ownerType: typeof(CachedImage),
            defaultMetadata: new PropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: SourcePathPropertyChanged));

    public static readonly DependencyProperty StretchProperty =
        DependencyProperty.RegisterAttached(
            name: nameof(Stretch),
            propertyType: typeof(Stretch),
            ownerType: typeof(CachedImage),
            defaultMetadata: new PropertyMetadata(
                Stretch.Uniform,
                StretchPropertyChanged));

    public static readonly DependencyProperty StretchDirectionProperty =
        DependencyProperty.RegisterAttached(
            name: nameof(StretchDirection),
            propertyType: typeof(StretchDirection),
            ownerType: typeof(CachedImage),
            defaultMetadata: new PropertyMetadata(
                defaultValue: StretchDirection.DownOnly,
                propertyChangedCallback: StretchDirectionPropertyChanged));

    public static readonly DependencyProperty DefaultImageUriProperty =
        DependencyProperty.RegisterAttached(
            name: "DefaultImageUri",
            propertyType: typeof(string),
            ownerType: typeof(CachedImage),
            defaultMetadata: new PropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: DefaultImageUriPropertyChanged));

    public CachedImage()
    {
        this.InitializeComponent();
    }

    public static void ClearImageCache(string imagePath)
    {
        // Removing an absent path does nothing. Images already on screen are not reloaded; the
        // next load of a removed path reads the file again.
        ImagesCache.TryRemove(imagePath, out _);
    }

    private void OnLoaded(
        object sender,
        RoutedEventArgs e)
    {
        // When no SourcePath is set, both flags are set here, which shows the spinner and starts
        // loading the default image.
        if (GetSourcePath(this) == null)
        {
            SetIsLoading(
                this,
                true);

            SetIsDefault(
                this,
                true);
        }
    }

    public static bool? GetIsDefault(
        DependencyObject dependencyObject)
    {
        return (bool?)dependencyObject.GetValue(IsDefaultProperty);
    }

    public static void SetIsDefault(
        DependencyObject dependencyObject,
        bool? value)
    {
        dependencyObject.SetValue(
            IsDefaultProperty,
            value);
    }

    public static bool? GetIsLoading(
        DependencyObject dependencyObject)
    {
        return (bool?)dependencyObject.GetValue(IsLoadingProperty);
    }

    public static void SetIsLoading(
        DependencyObject dependencyObject,
        bool? value)
    {
        dependencyObject.SetValue(
            IsLoadingProperty,
            value);
    }

    public static string GetSourcePath(
        DependencyObject dependencyObject)
    {
        return (string)dependencyObject.GetValue(SourcePathProperty);
    }

    public static void SetSourcePath(
        DependencyObject dependencyObject,
        string value)
    {
        dependencyObject.SetValue(
            SourcePathProperty,
            value);
    }

    public static Stretch GetStretch(
        DependencyObject dependencyObject)
    {
        return (Stretch)dependencyObject.GetValue(StretchProperty);
    }

    public static void SetStretch(
        DependencyObject dependencyObject,
        Stretch value)
    {
        dependencyObject.SetValue(
            StretchProperty,
            value);
    }

    public static StretchDirection GetStretchDirection(
        DependencyObject dependencyObject)
    {
        return (StretchDirection)dependencyObject.GetValue(StretchDirectionProperty);
    }

    public static void SetStretchDirection(
        DependencyObject dependencyObject,
        StretchDirection value)
    {
        dependencyObject.SetValue(
            StretchDirectionProperty,
            value);
    }

    public static string GetDefaultImageUri(
        DependencyObject dependencyObject)
    {
        return (string)dependencyObject.GetValue(DefaultImageUriProperty);
    }

    public static void SetDefaultImageUri(
        DependencyObject dependencyObject,
        string value)
    {
        dependencyObject.SetValue(
            DefaultImageUriProperty,
            value);
    }

    private static void IsDefaultPropertyChanged(
        DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs eventArgs)
    {
        bool? isDefault = (bool?)eventArgs.NewValue;
        // Null is the initial state and starts no load.
        if (!isDefault.HasValue)
        {
            return;
        }

        if (isDefault.Value)
        {
            // True loads DefaultImageUri, and false loads the current SourcePath; either load is
            // started without being awaited.
            SetImageFromUriAsync(
                    dependencyObject,
                    GetDefaultImageUri(dependencyObject))
                .FireAndForgetSafeAsync();
        }
        else
        {
            SetImageFromPathAsync(
                    dependencyObject,
                    GetSourcePath(dependencyObject))
                .FireAndForgetSafeAsync();
        }
    }

    private static void IsLoadingPropertyChanged(
        DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs eventArgs)
    {
        bool? isLoading = (bool?)eventArgs.NewValue;
        if (!isLoading.HasValue)
        {
            return;
        }

        CachedImage cachedImage = (CachedImage)dependencyObject;

        if (isLoading.Value)
        {
            // The spinner is created on first use only, and afterwards it is just shown or
            // collapsed.
            if (cachedImage.Spinner.Children.Count == 0)
            {
                cachedImage.Spinner.Children.Add(
                    new CircleSpinner
                    {
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center
                    });
            }

            cachedImage.Spinner.Visibility = Visibility.Visible;
        }
        else
        {
            cachedImage.Spinner.Visibility = Visibility.Collapsed;
        }
    }

    private static void SourcePathPropertyChanged(
        DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs eventArgs)
    {
        // Only null counts as empty for IsLoading, so an empty or whitespace path turns the
        // spinner off yet still selects the default image below. For example, a new path "a.png"
        // while IsDefault is null sets IsLoading to false, then sets IsDefault to false, whose
        // callback loads the file.
        bool isSourcePathEmpty = eventArgs.NewValue == null;
        bool isSourcePathNullOrWhiteSpace = ((string)eventArgs.NewValue).IsNullOrWhiteSpace();

        {
            bool? currentIsLoading = GetIsLoading(dependencyObject);
            if (currentIsLoading != isSourcePathEmpty)
            {
                SetIsLoading(
                    dependencyObject,
                    isSourcePathEmpty);
            }
        }

        {
            bool? currentIsDefault = GetIsDefault(dependencyObject);

            // The default image is already showing and there is still no usable path, so there is
            // nothing to reload.
            if (currentIsDefault == true && isSourcePathNullOrWhiteSpace)
            {
                return;
            }

            // When IsDefault is already false, setting it to false again would not fire its
            // callback. A change from one real path to another therefore loads the new file
            // directly here.
            if (currentIsDefault == false && !isSourcePathNullOrWhiteSpace)
            {
                SetImageFromPathAsync(
                        dependencyObject,
                        eventArgs.NewValue as string)
                    .FireAndForgetSafeAsync();
            }
            else
            {
                // Otherwise the flag changes. A change to true loads the default image through
                // IsDefaultPropertyChanged, and a change to false, from null or true, loads the
                // path there.
                SetIsDefault(
                    dependencyObject,
                    isSourcePathNullOrWhiteSpace);
            }
        }
    }

    /// <summary>
    /// Forwards the value to the inner Image element, as StretchDirectionPropertyChanged does for
    /// its own value.
    /// </summary>
    private static void StretchPropertyChanged(
        DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs eventArgs)
    {
        ((CachedImage)dependencyObject).Image.Stretch = (Stretch)eventArgs.NewValue;
    }

    private static void StretchDirectionPropertyChanged(
        DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs eventArgs)
    {
        ((CachedImage)dependencyObject).Image.StretchDirection = (StretchDirection)eventArgs.NewValue;
    }

    private static void DefaultImageUriPropertyChanged(
        DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs eventArgs)
    {
        {
            bool? currentIsDefault = GetIsDefault(dependencyObject);
            // A new default URI takes effect at once only while the default is showing; otherwise
            // it is used the next time IsDefault becomes true.
            if (currentIsDefault == true)
            {
                SetImageFromUriAsync(
                        dependencyObject,
                        (string)eventArgs.NewValue)
                    .FireAndForgetSafeAsync();
            }
        }
    }

    private static Task SetImageFromUriAsync(
        DependencyObject dependencyObject,
        string sourceUri)
    {
        return Task.Run(
            () =>
            {
                // A blank default URI clears the image.
                if (sourceUri.IsNullOrWhiteSpace())
                {
                    SetImageSource(
                        dependencyObject,
                        null);

                    return;
                }

                // Under concurrent first calls for the same URI, GetOrAdd may run the factory more
                // than once, but only one frame is stored and returned.
                BitmapFrame bitmapFrame = AssemblyImagesCache.GetOrAdd(
                    sourceUri,
                    (uriPath) =>
                    {
                        Uri packUri = new Uri($"pack://application:,,,/{Assembly.GetCallingAssembly().GetName().Name};component/../{uriPath}");
                        return BitmapFrame.Create(packUri, BitmapCreateOptions.None, BitmapCacheOption.None);
                    });

                SetImageSource(
                    dependencyObject,
                    bitmapFrame);
            });
    }

    private static Task SetImageFromPathAsync(
        DependencyObject dependencyObject,
        string sourcePath)
    {
        return Task.Run(
            () =>
            {
                // A null or blank path, or a file that does not exist, clears the image instead of
                // throwing.
                if (sourcePath.IsNullOrWhiteSpace() || !File.Exists(sourcePath))
                {
                    SetImageSource(
                        dependencyObject,
                        null);

                    return;
                }

                // Each load wraps the cached bytes in a new MemoryStream, and IgnoreImageCache
                // stops WPF from reusing an existing decoded image for the frame.
                BitmapFrame bitmapFrame = BitmapFrame.Create(
                    new MemoryStream(
                        ImagesCache.GetOrAdd(
                            sourcePath,
                            File.ReadAllBytes)),
                    BitmapCreateOptions.IgnoreImageCache,
                    BitmapCacheOption.None);

                // The path may have changed while this file was read; only the current one is shown.
                DispatcherHelper.CheckBeginInvokeOnUI(
                    () =>
                    {
                        if (GetSourcePath(dependencyObject) == sourcePath)
                        {
                            SetImageSource(
                                dependencyObject,
                                bitmapFrame);
                        }
                    });
            });
    }

    /// <summary>
    /// CheckBeginInvokeOnUI runs the body at once when already on the UI thread and otherwise
    /// queues it to the dispatcher. A null source clears the image.
    /// </summary>
    private static void SetImageSource(
        DependencyObject dependencyObject,
        ImageSource imageSource)
    {
        DispatcherHelper.CheckBeginInvokeOnUI(
            () =>
            {
                if (imageSource is BitmapSource bitmapSource)
                {
                    // A bitmap that is not at 96 DPI is redrawn at 96 DPI with the same pixel
                    // size, so it lays out at one unit per pixel. Without this, a 100-pixel-wide
                    // image at 72 DPI would measure about 133 units (100 × 96 / 72).
                    if (!bitmapSource.DpiX.Equals(96d) || !bitmapSource.DpiY.Equals(96d))
                    {
                        imageSource = CreateResizedImage(
                            bitmapSource,
                            bitmapSource.PixelWidth,
                            bitmapSource.PixelHeight,
                            0);
                    }
                }

                ((CachedImage)dependencyObject).Image.Source = imageSource;
            });
    }

    /// <summary>
    /// Draws the source into a rectangle inset by margin on each side of a width × height
    /// RenderTargetBitmap at 96 DPI; with a margin of 0, as passed here, the image fills the whole
    /// target.
    /// </summary>
    private static ImageSource CreateResizedImage(
        ImageSource source,
        int width,
        int height,
        int margin)
    {
        try
        {
            Rect rect = new Rect(
                margin,
                margin,
                width - (2 * margin),
                height - (2 * margin));

            DrawingGroup drawingGroup = new DrawingGroup();

            RenderOptions.SetBitmapScalingMode(
                drawingGroup,
                BitmapScalingMode.HighQuality);

            drawingGroup.Children.Add(
                new ImageDrawing(
                    source,
                    rect));

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawDrawing(drawingGroup);
            }

            RenderTargetBitmap bmp = new RenderTargetBitmap(
                width,
                height,
                96d,
                96d,
                PixelFormats.Default);

            bmp.Render(drawingVisual);

            return BitmapFrame.Create(bmp);
        }
        catch
        {
            // Any rendering failure falls back to the original image without conversion.
            return source;
        }
    }
}
