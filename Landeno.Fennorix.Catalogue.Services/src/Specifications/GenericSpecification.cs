/*
 * Provides the building blocks of the specification pattern for any entity: binary And and Or over
 * two child specifications, negation, a predicate-backed specification, and constant true and
 * false ones. Composites keep references to their children and evaluate them on each IsSatisfiedBy
 * call, so trees of any depth are checked recursively.
 */
using System;


namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    public abstract class CompositeSpecification<TEntity> : ISpecification<TEntity>
    {
        protected ISpecification<TEntity> Right;
        protected ISpecification<TEntity> Left;

        /// <summary>
        /// The parameter order is right then left. The extension methods pass the receiver as
        /// Right, so the receiver is evaluated first.
        /// </summary>
        protected CompositeSpecification(ISpecification<TEntity> right, ISpecification<TEntity> left)
        {
            Right = right;
            Left = left;
        }

        public abstract bool IsSatisfiedBy(TEntity candidate);
    }

    public class AndSpecification<TEntity> : CompositeSpecification<TEntity>
    {
        public AndSpecification(ISpecification<TEntity> right, ISpecification<TEntity> left)
            : base(right, left)
        {
        }

        public override bool IsSatisfiedBy(TEntity candidate)
        {
            // Short-circuits, so Left runs only when Right holds.
            return Right.IsSatisfiedBy(candidate) && Left.IsSatisfiedBy(candidate);
        }
    }

    public class OrSpecification<TEntity> : CompositeSpecification<TEntity>
    {
        public OrSpecification(ISpecification<TEntity> right, ISpecification<TEntity> left)
            : base(right, left)
        {
        }

        public override bool IsSatisfiedBy(TEntity candidate)
        {
            // Left is evaluated only when Right fails.
            return Right.IsSatisfiedBy(candidate) || Left.IsSatisfiedBy(candidate);
        }
    }

    public class NotSpecification<TEntity> : ISpecification<TEntity>
    {
        private readonly ISpecification<TEntity> _specification;

        public NotSpecification(ISpecification<TEntity> specification)
        {
            _specification = specification;
        }

        public bool IsSatisfiedBy(TEntity candidate)
        {
            return !_specification.IsSatisfiedBy(candidate);
        }
    }

    public class ExpressionSpecification<TEntity> : ISpecification<TEntity>
    {
        private readonly Func<TEntity, bool> _expression;

        public ExpressionSpecification(Func<TEntity, bool> expression)
        {
            _expression = expression;
        }

        public bool IsSatisfiedBy(TEntity candidate)
        {
            return _expression.Invoke(candidate);
        }
    }

    /// <summary>
    /// Holds for every candidate, so And with it gives the other side's result and Or with it is
    /// always true.
    /// </summary>
    public class TrueSpecification<TEntity> : ISpecification<TEntity>
    {
        public bool IsSatisfiedBy(TEntity candidate)
        {
            return true;
        }
    }

    /// <summary>
    /// Fails for every candidate, so Or with it gives the other side's result and And with it is
    /// always false.
    /// </summary>
    public class FalseSpecification<TEntity> : ISpecification<TEntity>
    {
        public bool IsSatisfiedBy(TEntity candidate)
        {
            return false;
        }
    }
}
