/*
 * Holds the two branches of an option match: a transform applied to a Some's value and a
 * parameterless producer for None. Each option's Accept calls the Visit overload for its own type,
 * so the right branch runs without type tests.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Options
{
    /// <remarks>
    /// 
    /// Usage:
    /// 
    /// var optionTransform = new OptionVisitor<Type, string>( 
    ///        x => x.Name, 
    ///        () => "Couldn't determine type");
    /// 
    /// </remarks>
    internal class OptionVisitor<T, TResult>
    {
        private readonly Func<T, TResult> _someTransform;
        private readonly Func<TResult> _noneResult;

        public OptionVisitor(Func<T, TResult> someTransform, Func<TResult> noneResult)
        {
            _someTransform = someTransform;
            _noneResult = noneResult;
        }

        public TResult Visit(Some<T> some)
        {
            return _someTransform(some.Value);
        }

        public TResult Visit(None<T> none)
        {
            return _noneResult();
        }
    }
}
