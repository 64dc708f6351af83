/*
 * Defines the three coordinate planes used as insertion-side values.
 */
namespace Landeno.IESTM33.Parsing.Enums;

public enum InsertionSide
{
    XY,
    XZ,
    YZ
}
