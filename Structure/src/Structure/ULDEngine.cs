using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// Turns a catalogue article into the data items of a luminaire data (ULD) file: each geometry with
    /// light emitting surfaces is a data item, each surface a LEO lit by the lamp, equipment or module
    /// below it, with optional lamp data from its optional geometries.
    /// </summary>
    public static partial class ULDEngine
    {
        public static List<DataItem> GetDataItems(Article article)
        {
            var dataItems = new List<DataItem>();
            var geometries = article.Geometries
                .Concat(article.GeometryCombis.SelectMany(CombiGeometries))
                .ToList();
            foreach (var geometry in geometries)
            {
                var surfaces = geometry.Geometries.OfType<PhotometricGeometry>().ToList();
                if (geometry is PhotometricGeometry own)
                    surfaces.Insert(0, own);
                if (surfaces.Count == 0)
                    continue;

                dataItems.Add(new DataItem
                {
                    Geo = geometry,
                    LEOList = surfaces.Select(surface => new LEO
                    {
                        LightEmittingSurface = surface,
                        LampData = ToLampData(surface.Geometries, 0),
                        LampDataOptionals = surface.GeometryOptionals.Select(optional => ToLampData(optional.Geometries, optional.ID)).ToList(),
                    }).ToList(),
                });
            }

            return dataItems;
        }

        private static IEnumerable<Geometry> CombiGeometries(GeometryCombi combi) =>
            combi.Geometries.Concat(combi.GeometryCombis.SelectMany(CombiGeometries));

        private static LampData ToLampData(List<Geometry> geometries, int optionalId)
        {
            var equipment = geometries.OfType<Equipment>().FirstOrDefault();
            var lamp = geometries.OfType<LampGeometry>().FirstOrDefault()
                       ?? equipment?.Geometries.OfType<LampGeometry>().FirstOrDefault();
            return new LampData
            {
                Lamp = lamp,
                Equip = equipment,
                Module = geometries.OfType<Module>().FirstOrDefault(),
                OptionalID = optionalId,
            };
        }

        /// <summary>
        /// True where a LEO of the article has no usable photometry: no LDC bytes, or no light source
        /// with a flux (lamp flux, or a module channel's lamp flux).
        /// </summary>
        public static bool HasArticleInvalidPhotometries(Article article)
        {
            foreach (var leo in GetDataItems(article).SelectMany(dataItem => dataItem.LEOList))
            {
                if (leo.LightEmittingSurface.LDC?.BinaryContent == null || leo.LightEmittingSurface.LDC.BinaryContent.Length == 0)
                    return true;
                var flux = leo.LampData.Lamp?.LampData.Flux ?? 0d;
                if (leo.LampData.Module != null)
                    flux += leo.LampData.Module.Channels.Sum(channel => channel.Lamp?.LampData.Flux ?? 0d);
                if (flux <= 0d)
                    return true;
            }

            return false;
        }
    }
}
