/*
 * A yes/no test on one candidate; contravariant, so a base-type specification serves subtypes.
 */
namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    public interface ISpecification<in TEntity>
    {
        bool IsSatisfiedBy(TEntity candidate);
    }
}
