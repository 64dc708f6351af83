namespace Structure.LumSearchDataAccess
{
    /// <summary>
    /// A public static array that any caller can write to, so a change to one entry is seen by
    /// every reader in the process.
    /// </summary>
    public static class LumSearchLanguages
    {
        /// <summary>
        /// LangIds of supported LumSearch languages<para />
        /// 2057 -> eng GB<para />
        /// 1036 -> fra<para />
        /// 1040 -> ita<para />
        /// 1031 -> deu<para />
        /// 1049 -> rus<para />
        /// 1033 -> eng US<para />
        /// 1034 -> ssp<para />
        /// 2052 -> chn<para />
        /// </summary>
        public static int[] Languages = { 2057, 1036, 1040, 1031, 1049, 1033, 1034, 2052};
    }
}
