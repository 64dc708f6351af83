/*
 * Turns the entries of an OblaNix data description into a flat list of LeoDescr objects. Both
 * ReadLeos overloads cast their argument's LEODescrs and LeoIDs and pass them to
 * GetLeoDescriptionsByModel. That method copies the name, the shape and three Vector3d values for
 * each entry, and pairs each entry with an id by its position in the collection.
 */
using Landeno.Ralneren.OblaNix;
using System.Collections.Generic;
using System;

namespace OblaNixWrapper
{
    [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
    public class LeoDescr
    {
        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public int Id { get; private set; }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public string Name { get; private set; }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public Vector3d Position { get; private set; }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public Vector3d Rotation { get; private set; }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public Vector3d Size { get; private set; }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public int Shape2D { get; private set; }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public static List<LeoDescr> ReadLeos(TALSALIODescr talsalioData)
        {
            return GetLeoDescriptionsByModel((IStaticCollection)talsalioData.LEODescrs, (int[])talsalioData.LeoIDs);
        }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public static List<LeoDescr> ReadLeos(IDataItemDescr3 m4dData)
        {
            return GetLeoDescriptionsByModel((IStaticCollection)m4dData.LEODescrs, (int[])m4dData.LeoIDs);
        }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        private static List<LeoDescr> GetLeoDescriptionsByModel(IStaticCollection allLeos, int[] ids)
        {
            List<LeoDescr> list = new List<LeoDescr>();
            if (allLeos != null && allLeos.Count > 0)
            {
                for (int i = 0; i < allLeos.Count; i++)
                {
                    // Entries that are not ILEODescr are skipped, but i still advances, so ids are
                    // matched to positions in the collection, not to positions in the output list.
                    if (allLeos[i] is ILEODescr iLEODescr)
                    {
                        var leoDescr = new LeoDescr();
                        leoDescr.Name = iLEODescr.Name;
                        // Id is -1 when ids is empty. When ids is shorter than the collection, the
                        // later items keep the default Id 0; for example, ids {7, 9} with three
                        // entries give Ids 7, 9 and 0.
                        if (ids.Length == 0)
                        {
                            leoDescr.Id = -1;
                        }
                        else if (ids.Length > i)
                        {
                            leoDescr.Id = ids[i];
                        }

                        // Each value is cast to object[] and handed to the Vector3d constructor,
                        // which reads the first three elements as doubles.
                        leoDescr.Position = new Vector3d((object[])iLEODescr.Position);
                        leoDescr.Size = new Vector3d((object[])iLEODescr.Size);
                        leoDescr.Rotation = new Vector3d((object[])iLEODescr.Rotation);
                        leoDescr.Shape2D = iLEODescr.Shape2D;
                        list.Add(leoDescr);
                    }
                }

                return list;
            }

            return null;
        }
    }
}
