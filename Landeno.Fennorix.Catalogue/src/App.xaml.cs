namespace Landeno.Fennorix.Catalogue
{
    /// <summary>
    /// The program's start: the bootstrapper made here builds the kernel and joins the
    /// application's startup, which shows the splash screen and then the shell.
    /// </summary>
    public partial class App
    {
        private readonly ShellBootstrapper _bootstrapper;

        public App()
        {
            _bootstrapper = new ShellBootstrapper();
        }
    }
}
