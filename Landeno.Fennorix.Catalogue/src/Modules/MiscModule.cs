/*
 * Registers the logging factory and the image source converter with the container. Each is
 * resolved as a new instance per request.
 */
using System.Windows.Media;
using Landeno.Infrastructure.Logging;
using Landeno.Infrastructure.Logging.Log4Net;
using Ninject.Modules;


namespace Landeno.Fennorix.Catalogue.Modules
{
	public class MiscModule : NinjectModule
	{
		public override void Load()
		{
			Bind<ILoggerFactory>()
				.To<Log4NetLoggerFactory>()
				.InTransientScope();

			Bind<ImageSourceConverter>()
				.ToSelf()
				.InTransientScope();

		}
	}
}
