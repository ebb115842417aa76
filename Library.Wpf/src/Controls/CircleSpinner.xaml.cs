/*
 * Code-behind for the spinner that CachedImage shows; it only loads its XAML.
 */
namespace Library.Wpf.Controls;

public partial class CircleSpinner
{
    public CircleSpinner()
    {
        this.InitializeComponent();
    }
}
