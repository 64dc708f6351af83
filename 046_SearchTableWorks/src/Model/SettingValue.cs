using System;
namespace SearchTableWorks.Model
{
    /// <summary>
    /// Represents the wrapper for a configuration setting. It can contain no data or one out of string, double or boolean
    /// </summary>
    [Serializable]
    public class SettingValue
    {
        /// <summary>
        /// Nothing here keeps only one of these three filled; a reader must pick which to use.
        /// </summary>
        public string Value { get; set; }
        public double NumericValue { get; set; }
        public bool Flag { get; set; }
    }
}
