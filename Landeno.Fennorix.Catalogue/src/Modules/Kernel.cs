/*
 * Holds one process-wide Ninject kernel. The first GetInstance call creates it with the misc,
 * window and service modules loaded.
 */
using Ninject;


namespace Landeno.Fennorix.Catalogue.Modules
{
	public class Kernel
	{
		private static IKernel _kernel;

		public static IKernel GetInstance()
		{
			if (_kernel == null) {
				new Kernel();
			}
			return _kernel;
		}

		protected Kernel()
		{
			_kernel = new StandardKernel(new MiscModule(), new WindowModule(), new ServiceModule());
		}
	}
}
