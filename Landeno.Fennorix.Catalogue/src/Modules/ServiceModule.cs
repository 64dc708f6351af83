/*
 * Registers the services. The database access service and the update service are shared as single
 * instances per kernel, while each internalisation request gets a new object.
 */
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Services;
using Ninject.Modules;


namespace Landeno.Fennorix.Catalogue.Modules
{
	class ServiceModule : NinjectModule
	{
		public override void Load()
		{
            Bind<IDatabaseAccessService>()
				.To<DatabaseAccessService>()
				.InSingletonScope();

			Bind<UpdateService>()
				.ToSelf()
				.InSingletonScope();

			Bind<IInternalisation>()
				.To<Internalisation>()
				.InTransientScope();
		}
	}
}
