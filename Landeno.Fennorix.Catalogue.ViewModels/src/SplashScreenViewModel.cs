/*
 * A bare Caliburn Screen with no members of its own, keeping the default screen behaviour.
 */
using Caliburn.Micro;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public class SplashScreenViewModel : Screen
    {
        
    }
}
