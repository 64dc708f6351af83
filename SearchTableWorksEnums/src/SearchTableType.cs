namespace SearchTableWorksEnums
{
    /// <summary>
    /// Which search table a manager builds and queries: the article table "SearchTable", the lamp
    /// table "LampSearchTable", or both one after the other. The other names are the spellings
    /// the callers use for the same tables.
    /// </summary>
    public enum SearchTableType
    {
        Article = 0,
        Lamp = 1,
        Both = 2,

        Articles = Article,
        Luminaire = Article,
        New = Article,
        Lamps = Lamp,
        LampSearchTable = Lamp,
    }
}
