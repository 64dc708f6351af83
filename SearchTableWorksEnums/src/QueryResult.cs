namespace SearchTableWorksEnums
{
    /// <summary>
    /// The outcome of a search table query. The QE_ names are the older spellings used by
    /// SearchDataTable.
    /// </summary>
    public enum QueryResult
    {
        Success = 0,
        Error,
        Failure,
        Cancelled,
        Empty,
        DoesnExecuteProperly,

        QE_OK = Success,
        QE_NOK = Failure,
        QE_INVALID = Error,
    }
}
