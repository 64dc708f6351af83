/*
 * Keeps cache settings in static properties shared by the whole process, with caching of the
 * catalogue off, on-demand strategies and zero limits by default. SetDbaCache copies the current
 * values onto a DBA, so properties must be changed before that call to take effect on it.
 */
namespace SearchTableWorks
{
    using Structure;

    public static class StructureCacheSettings
    {
        public static bool UseCatalogueCache { get; set; }

        public static DBA.CacheStrategy ArticleCacheStrategy { get; set; }

        public static DBA.CacheStrategy ItemCacheStrategy { get; set; }

        public static long ItemCacheLimit { get; set; }

        public static long ArticleCacheLimit { get; set; }

        public static long FileCacheLimit { get; set; }

        static StructureCacheSettings()
        {
            UseCatalogueCache = false;
            ArticleCacheStrategy = DBA.CacheStrategy.OnDemand;
            ItemCacheStrategy = DBA.CacheStrategy.OnDemand;
            ItemCacheLimit = 0;
            ArticleCacheLimit = 0;
            FileCacheLimit = 0;
        }

        public static void SetDbaCache(DBA dba)
        {
            dba.UseCatalogueCache = UseCatalogueCache;
            dba.ArticleCacheStrategy = ArticleCacheStrategy;
            dba.ItemCacheStrategy = ItemCacheStrategy;
            dba.ItemCacheLimit = ItemCacheLimit;
            dba.ArticleCacheLimit = ArticleCacheLimit;
            // FileCacheLimit is assigned through the DBA type rather than the instance, so this
            // call changes it for every DBA at once.
            DBA.FileCacheLimit = FileCacheLimit;
        }
    }
}
