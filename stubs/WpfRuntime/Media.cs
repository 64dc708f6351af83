// Stands in for WPF's System.Windows.Media.ImageSourceConverter (PresentationCore), which the
// catalogue's Ninject module binds to itself; nothing here converts images, as nothing draws them.
namespace System.Windows.Media
{
    public class ImageSourceConverter
    {
    }
}
