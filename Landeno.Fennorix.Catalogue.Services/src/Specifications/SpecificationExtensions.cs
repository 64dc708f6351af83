/*
 * Fluent helpers that wrap specifications in the composite types, so conditions chain as
 * a.And(b).Not(). Each call builds a new object and leaves the receiver untouched.
 */
using System;


namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    public static class SpecificationExtensions
    {
        public static ISpecification<TEntity> And<TEntity>(this ISpecification<TEntity> self, ISpecification<TEntity> otherOne)
        {
            return new AndSpecification<TEntity>(self, otherOne);
        }

        public static ISpecification<TEntity> Or<TEntity>(this ISpecification<TEntity> self, ISpecification<TEntity> otherOne)
        {
            return new OrSpecification<TEntity>(self, otherOne);
        }

        public static ISpecification<TEntity> Not<TEntity>(this ISpecification<TEntity> self)
        {
            return new NotSpecification<TEntity>(self);
        }

        public static ISpecification<TEntity> Expression<TEntity>(this ISpecification<TEntity> self, Func<TEntity, bool> expresion)
        {
            // Combines with And, so the predicate narrows the receiver and runs only when the
            // receiver holds.
            return self.And(new ExpressionSpecification<TEntity>(expresion));
        }
    }
}
