// Stands in for Caliburn.Micro 3's IWindowManager: ShowWindow as Landeno.Fennorix.Catalogue's bootstrapper calls it.
namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        void ShowWindow(object rootModel);
    }
}
