namespace SearchTableWorksEnums
{
    /// <summary>
    /// Which column of the search table a search control matches: Value (Text), NumericValue
    /// (Numeric), Id, or the article id (ProductId).
    /// </summary>
    public enum CategoryType
    {
        Text = 0,
        Numeric,
        Id,
        ProductId,
    }
}
