/*
 * Chooses one of four folder icons for a ClientCategoryType that arrives through a multi-binding
 * with exactly one value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Library.Domain.Enums;

namespace Library.Wpf.Converters
{
    public class ListFolderImageConverter : MarkupMultiValueConverterBase
    {
        /// <summary>
        /// The four images are static, so they are created once for the type. The same BitmapImage
        /// instances are shared by every converter instance and every bound element. Each URI names
        /// a resource inside the assembly called Library, resolved relative to the application's
        /// pack base.
        /// </summary>
        private static readonly BitmapImage FolderImage =
            new BitmapImage(new Uri("/Library;component/Assets/folder.png", UriKind.Relative));

        private static readonly BitmapImage FolderFreeImage =
            new BitmapImage(new Uri("/Library;component/Assets/folderFree.png", UriKind.Relative));

        private static readonly BitmapImage FolderSpecialImage =
            new BitmapImage(new Uri("/Library;component/Assets/folderSpecial.png", UriKind.Relative));

        private static readonly BitmapImage FolderContainsSomethingImage =
            new BitmapImage(new Uri("/Library;component/Assets/folderContainsSomething.png", UriKind.Relative));

        protected override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other number of values returns Binding.DoNothing and leaves the target as it
            // was.
            if (values.Length != 1)
                return Binding.DoNothing;

            // A value of another type, null included, also leaves the target unchanged.
            if (!(values[0] is ClientCategoryType clientCategoryType))
                return Binding.DoNothing;

            switch (clientCategoryType)
            {
                case ClientCategoryType.Common:
                    return FolderImage;
                case ClientCategoryType.AnyContains:
                    return FolderContainsSomethingImage;
                case ClientCategoryType.Special:
                    return FolderSpecialImage;
                case ClientCategoryType.Free:
                    return FolderFreeImage;
                default:
                    // An enum member not listed above, such as a value cast from an int, throws
                    // instead of returning an image.
                    throw new ArgumentOutOfRangeException(nameof(clientCategoryType), clientCategoryType, null);
            }
        }

        protected override object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
