/*
 * Empty view model for the splash screen; it adds nothing to ViewModelBase.
 */
namespace StandardOfflinePlugin.ViewModels
{
    public class SplashScreenViewModel : ViewModelBase
    {
        public SplashScreenViewModel()
        {
        }
    }
}
