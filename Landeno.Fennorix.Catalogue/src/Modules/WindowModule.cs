/*
 * Registers the window manager and event aggregator as single instances, so every consumer shares
 * one aggregator. The notification factory keeps Ninject's default transient scope.
 */
using Caliburn.Micro;
using Landeno.Fennorix.Catalogue.Notify;
using Landeno.Fennorix.Catalogue.Services.Notify;
using Ninject.Modules;


namespace Landeno.Fennorix.Catalogue.Modules
{
	class WindowModule : NinjectModule
	{
		public override void Load()
		{
			Bind<IWindowManager>()
				.To<WindowManager>()
				.InSingletonScope();

			Bind<IEventAggregator>()
				.To<EventAggregator>()
				.InSingletonScope();

			Bind<INotificationFactory>()
				.To<WindowNotificationFactory>();

		}
	}
}
