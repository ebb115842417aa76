/*
 * An Image that counts a point as hit only where its bitmap pixel is not fully transparent, so
 * clicks on clear areas pass through to whatever lies beneath.
 */
namespace Library.Wpf.Controls;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

public class TransparentImage : Image
{
    protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
    {
        // Without a bitmap there are no pixels to read, so the usual hit test applies.
        if (this.Source is not BitmapSource bitmap)
        {
            return base.HitTestCore(hitTestParameters);
        }

        // Maps the hit point from layout units to bitmap pixels. With an ActualWidth of 200 and a
        // PixelWidth of 100, a hit at X 150 reads pixel 75.
        int x = (int)((hitTestParameters.HitPoint.X / this.ActualWidth) * bitmap.PixelWidth);
        int y = (int)((hitTestParameters.HitPoint.Y / this.ActualHeight) * bitmap.PixelHeight);

        // A hit on the far edge maps to PixelWidth itself, one past the last pixel, so it is
        // pulled back; in the example above, X 200 gives 100, which becomes 99.
        if (x == bitmap.PixelWidth)
        {
            x--;
        }

        if (y == bitmap.PixelHeight)
        {
            y--;
        }

        byte[] hitPointColorBytes = new byte[4];

        bitmap.CopyPixels(
            new Int32Rect(
                x,
                y,
                1,
                1),
            hitPointColorBytes,
            4,
            0);

        // The fourth byte is alpha in 32-bit BGRA layouts; an alpha of 0 returns null, meaning no
        // hit.
        if (hitPointColorBytes[3] < 1)
        {
            return null;
        }

        return new PointHitTestResult(
            this,
            hitTestParameters.HitPoint);
    }
}
