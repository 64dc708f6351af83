// Stands in for Caliburn.Micro 3's BootstrapperBase, a plain WPF stand-in: Initialize runs
// Configure and joins the running Application's Startup, Exit and DispatcherUnhandledException to
// the overridable handlers; DisplayRootViewFor shows the view model got through GetInstance.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    public abstract class BootstrapperBase
    {
        private readonly bool _useApplication;
        private bool _isInitialized;

        protected BootstrapperBase(bool useApplication = true)
        {
            _useApplication = useApplication;
        }

        /// <summary>
        /// Here Initialize only runs Configure and hooks the Application events; the real
        /// Caliburn.Micro Initialize also points IoC's GetInstance, GetAllInstances and BuildUp at
        /// these methods and registers assemblies.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialized)
                return;
            _isInitialized = true;

            Configure();

            if (_useApplication && Application.Current != null)
            {
                var application = Application.Current;
                application.Startup += OnStartup;
                application.Exit += OnExit;
                application.DispatcherUnhandledException += OnUnhandledException;
            }
        }

        protected virtual void Configure()
        {
        }

        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected virtual void OnExit(object sender, EventArgs e)
        {
        }

        protected virtual void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
        }

        protected virtual object GetInstance(Type service, string key)
        {
            return Activator.CreateInstance(service == typeof(IWindowManager) ? typeof(WindowManager) : service);
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return new[] { Activator.CreateInstance(service) };
        }

        protected virtual void BuildUp(object instance)
        {
        }

        protected void DisplayRootViewFor<TViewModel>()
        {
            var windowManager = (IWindowManager)GetInstance(typeof(IWindowManager), null);
            var rootModel = GetInstance(typeof(TViewModel), null);
            windowManager.ShowWindow(rootModel);
        }
    }
}
