namespace StructureEnums
{
    /// <summary>
    /// Article.ProductTypeID (ProductType.ID in the catalogue). Only the exit-sign type is named by
    /// the code; its id here is the one the sample catalogues use.
    /// </summary>
    public enum ProductType
    {
        ExitSigns = 1,
    }
}
