namespace Structure.LumSearchDataAccess.DataStructure
{
    /// <summary>Kind of value of an attribute (LS_Attribute.AttributeType).</summary>
    public enum AttributeType
    {
        String = 0,
        Tagged = 1,
        Numeric = 2,
        Range = 3,
        MultipleNumeric = 4,
    }

    /// <summary>State of an attribute's data against the database.</summary>
    public enum DataState
    {
        Unchanged = 0,
        Added = 1,
        Modified = 2,
        Deleted = 3,
    }

    /// <summary>A range of numbers (stored as "min;max").</summary>
    public struct RangeValue
    {
        public double Min;
        public double Max;

        public RangeValue(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }
}
