using System;
using System.Collections.Generic;
using Landeno.Ralneren.OblaNix;

namespace OblaNixWrapper
{
	/// <summary>
	/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
	/// </summary>
	[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
	public class DataItemDescr
    {
		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public string Name { get; private set; }

		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public Vector3d Size { get; private set; }

		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public Vector3d Position { get; private set; }

		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public Vector3d Rotation { get; private set; }

		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public List<LeoDescr> Leos { get; private set; }

		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public object[] DegreesOfFreedomX { get; private set; }
		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public object[] DegreesOfFreedomY { get; private set; }
		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public object[] DegreesOfFreedomZ { get; private set; }

		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public bool IsRotatableX => (bool) DegreesOfFreedomX[0];

		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public bool IsRotatableY => (bool)DegreesOfFreedomY[0];

		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public bool IsRotatableZ => (bool)DegreesOfFreedomZ[0];

		/// <summary>
		/// This whole package is unnecessary now; Please use the new OblaNix (2.0) instead
		/// </summary>
		[Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
		public static List<DataItemDescr> ReadM4dInformation(M4DDescr m4d)
		{
			var result = new List<DataItemDescr>();

			// Returns null both when there is no collection and when it is empty, so callers must
			// handle null rather than an empty list.
			IStaticCollection descrs = (IStaticCollection)m4d.DataItemDescrs;
			if(descrs != null)
			{
				if(descrs.Count > 0)
				{
					for(var i = 0; i < descrs.Count; i++)
					{
						// Entries that do not expose IDataItemDescr3 are skipped without notice,
						// so the result can be shorter than Count or empty.
						if(descrs[i] is IDataItemDescr3 descr)
						{
							var item = new DataItemDescr();

							item.Name = descr.Name;
							// Size, position and rotation arrive from COM as object arrays and are
							// handed to Vector3d as they are.
							item.Size = new Vector3d((Object[])descr.Size);
							item.Position = new Vector3d((Object[])descr.Position);
							item.Rotation = new Vector3d((Object[])descr.Rotation);

							// Each axis array is expected to hold at least five elements: a short
							// activity flag followed by four values.
							var XParams = (Object[])descr.XAxisRotateParams;
							var YParams = (Object[])descr.YAxisRotateParams;
							var ZParams = (Object[])descr.ZAxisRotateParams;

							// The null test on the raw property short-circuits, so element 0 is
							// only read and unboxed as a short when the toolbox returned an array;
							// any nonzero value counts as active.
							bool XActive = descr.XAxisRotateParams != null && (short)XParams[0] != 0;
							bool YActive = descr.YAxisRotateParams != null && (short)YParams[0] != 0;
							bool ZActive = descr.ZAxisRotateParams != null && (short)ZParams[0] != 0;

							// Missing parameters are swapped for a placeholder only after the flag
							// is computed, so elements 1 to 4 can be copied the same way and come
							// out as zeros.
							if(XParams == null) XParams = new object[] { false, 0d, 0d, 0d, 0d };
							// Element 0 is replaced by the bool flag, which is why IsRotatableX
							// can cast it straight to bool; elements 1 to 4 are passed through
							// unchanged.
							item.DegreesOfFreedomX = new object[] { XActive, XParams[1], XParams[2], XParams[3], XParams[4] };
							if(YParams == null) YParams = new object[] { false, 0d, 0d, 0d, 0d };
							item.DegreesOfFreedomY = new object[] { YActive, YParams[1], YParams[2], YParams[3], YParams[4] };
							if(ZParams == null) ZParams = new object[] { false, 0d, 0d, 0d, 0d };
							item.DegreesOfFreedomZ = new object[] { ZActive, ZParams[1], ZParams[2], ZParams[3], ZParams[4] };

							// Leos are read from the same descriptor, so each item carries only
							// its own light-emitting objects.
							item.Leos = LeoDescr.ReadLeos(descr);

							result.Add(item);
						}
					}

					return result;
				}

				return null;
			}
			else return null;
		}
    }
}
