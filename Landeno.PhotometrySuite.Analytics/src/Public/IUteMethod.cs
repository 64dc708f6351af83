using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// A false return means no UTE class was found, and classification should then be ignored.
	/// </summary>
	public interface IUteMethod
	{
		/// <summary>
		/// Tries to get the UTE class.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="classification">The classification.</param>
		/// <returns></returns>
		bool TryGetUTEClass(IPhotometryData data, out string classification);
	}
}
