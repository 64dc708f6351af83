namespace Landeno.IESTM33.Model.IESTM.Utility
{
    /// <summary>
    /// One value of a table: at horizontal angle h, vertical angle v and wavelength w (-1 where
    /// the table has no such axis).
    /// </summary>
    public class IntData
    {
        public decimal h { get; set; }

        public decimal v { get; set; }

        public decimal w { get; set; }

        public decimal Value { get; set; }
    }
}
