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
        /// Each flag fills its own slot: the boolean, the number (1 when set) and the string.
        /// </summary>
        public SettingValue(bool flag, bool numeric, bool text, string value = null)
        {
            Flag = flag;
            NumericValue = numeric ? 1d : 0d;
            Value = text ? value : null;
        }

        /// <summary>
        /// Nothing here keeps only one of these three filled; a reader must pick which to use.
        /// </summary>
        public string Value { get; set; }
        public double NumericValue { get; set; }
        public bool Flag { get; set; }
    }
}
