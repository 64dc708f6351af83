/*
 * Starts the WPF application through Caliburn.Micro, with a Ninject kernel as the container.
 * Startup shows a splash screen and asks the database access service to build the search
 * structure. Only when that service reports the search table parsed does it open the shell window,
 * close the splash screen and finish base startup on the UI thread. On exit it stops update checks
 * and disposes the kernel. Caliburn's instance lookups and injection are all forwarded to the
 * kernel.
 */
using Caliburn.Micro;
using Ninject;
using System;
using System.Collections.Generic;
using System.Windows;
using Landeno.Fennorix.Catalogue.Modules;
using Landeno.Fennorix.Catalogue.Services;
using Landeno.Fennorix.Catalogue.ViewModels;
using Landeno.Infrastructure.Logging;
using ILogger = Landeno.Infrastructure.Logging.ILogger;
using Landeno.Fennorix.Catalogue.Properties;

namespace Landeno.Fennorix.Catalogue
{
    public class ShellBootstrapper : BootstrapperBase
    {
        #region Fields

        private IKernel _kernel;

        #endregion

        #region Constructor

        /// <summary>
        /// Passing true ties the bootstrapper to the running Application. Initialize then runs
        /// Configure, so _kernel is set before any startup or lookup override uses it.
        /// </summary>
        public ShellBootstrapper() : base(true)
        {
            Initialize();
        }

        #endregion

        #region Overwritten by BootstrapperBase

        protected override void Configure()
        {
            _kernel = Kernel.GetInstance();
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // get a window manager
            var windowManager = _kernel.Get<IWindowManager>();

            var ss = _kernel.Get<SplashScreenViewModel>();
            windowManager.ShowWindow(ss);

            var databaseAccessService = _kernel.Get<IDatabaseAccessService>();

            // The handler is attached before RunStructureGenerator so an event raised during that
            // call is not missed. It goes through the dispatcher so that the window work runs on
            // the UI thread.
            databaseAccessService.SearchTableParsed += () =>
                                                   {
                                                       Application.Current.Dispatcher.Invoke(() =>
                                                                                             {
                                                                                                 DisplayRootViewFor<ShellViewModel>();
                                                                                                 ss.TryClose();
                                                                                                 // Base startup is deferred until this point, after
                                                                                                 // the shell has been displayed.
                                                                                                 base.OnStartup(sender, e);
                                                                                             });
                                                   };
            databaseAccessService.RunStructureGenerator(Resources.SearchTableProfile);
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            base.OnExit(sender, e);

            var updateService = _kernel.Get<UpdateService>();
            updateService.StopCheckingForUpdates();

            _kernel.Dispose();
        }

        protected override object GetInstance(Type service, string key)
        {
            // A null service type is rejected here instead of being passed to the kernel.
            if (service == null)
                throw new ArgumentNullException(nameof(service));

            return _kernel.Get(service);
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return _kernel.GetAll(service);
        }

        protected override void BuildUp(object instance)
        {
            _kernel.Inject(instance);
        }

        protected override void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // The fatal entry is logged before Caliburn's default unhandled-exception handling
            // runs.
            var logger = _kernel.Get<ILoggerFactory>().CreateForType<ShellBootstrapper>();

            logger.Fatal(e.Exception);

            base.OnUnhandledException(sender, e);
        }

        #endregion
    }
}
