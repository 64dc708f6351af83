/*
 * Three query aggregates, implicitly numbered 0 to 2: Equals, Min and Max.
 */
namespace Landeno.Fennorix.Catalogue.Services.Query
{
    public enum AggregateFunction
    {
        Equals,
        Min,
        Max
    }
}
