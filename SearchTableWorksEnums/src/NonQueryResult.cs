namespace SearchTableWorksEnums
{
    /// <summary>
    /// The outcome of a search table write. The lamp writer names three of them otherwise
    /// (NotExecuted, NagHasValues, Failed) for the same roles as the article writer.
    /// </summary>
    public enum NonQueryResult
    {
        Success = 0,
        Error,
        Failure,
        Cancelled,
        NagModeAbort,
        NoEntryWritten,
        IndexItemNotFound,
        GeneralError,

        NotExecuted = NoEntryWritten,
        NagHasValues = IndexItemNotFound,
        Failed = GeneralError,
    }
}
