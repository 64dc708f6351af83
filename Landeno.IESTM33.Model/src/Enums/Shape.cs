namespace Landeno.IESTM33.Model.Enums
{
    /// <summary>
    /// Shape of a luminaire in an IES TM-33 document.
    /// </summary>
    public enum Shape
    {
        Rectangular,
        DishTallUppRear,
        Round
    }
}
