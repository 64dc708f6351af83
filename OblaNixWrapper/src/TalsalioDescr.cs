using System;
using System.Collections.Generic;

using Landeno.Ralneren.OblaNix;

namespace OblaNixWrapper
{
	/// <summary>
	/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
	/// </summary>
	[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
	public class TalsalioDescr
    {
		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public Vector3d Size { get; private set; }
		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public int Version { get; private set; }
		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public List<LeoDescr> Leos = new List<LeoDescr>();

		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public bool LoadTalsalio(byte[] talsalioFileContent)
		{
			try
			{
				var talsalio = new TALSALIODescr();

				// The bytes are boxed into an object so they can be passed by reference as the
				// toolbox's safe-array argument.
				object SAFE_Content = talsalioFileContent;
				talsalio.LoadSafeArray(ref SAFE_Content);

				Size = new Vector3d(talsalio.Size as Object[]);
				Version = talsalio.Version;

				// A failure while reading leos leaves Leos as it was and still counts as a
				// successful load.
				try
				{
					Leos = LeoDescr.ReadLeos(talsalio);
				}
				catch { }
				return true;
			}
			catch { }
			// Any failure in loading, size or version lands here; properties set before the
			// failure keep their new values.
			return false;
		}
    }
}
