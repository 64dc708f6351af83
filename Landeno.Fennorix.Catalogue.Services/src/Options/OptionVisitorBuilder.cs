/*
 * Collects the Some transform and the None handler step by step and turns them into an
 * OptionVisitor on Build. The None handler receives a context offering four ways to finish the
 * None case: throw a given exception, return default, return a given value, or run a function.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Options
{
    internal class OptionVisitorBuilder<T, TResult>
    {
        private Func<T, TResult> _someTransform;
        private Func<TResult> _noneResult;

        public OptionVisitorBuilder<T, TResult> Some(Func<T, TResult> func)
        {
            _someTransform = func;
            return this;
        }

        public OptionVisitorBuilder<T, TResult> None(Func<INoneContext<TResult>, TResult> func)
        {
            // Wrapped in a parameterless closure, so the context is created and the handler runs
            // only when a None is actually visited.
            _noneResult = () => func(new NoneContextHelper<TResult>());
            return this;
        }

        public OptionVisitor<T, TResult> Build()
        {
            return new OptionVisitor<T, TResult>(_someTransform, _noneResult);
        }

        private class NoneContextHelper<TResultNone> : INoneContext<TResultNone>
        {
            public TResultNone Throw(Exception e)
            {
                throw e;
            }

            public TResultNone Default()
            {
                return default(TResultNone);
            }

            public TResultNone Default(TResultNone value)
            {
                return value;
            }

            public TResultNone Do(Func<TResultNone> predicate)
            {
                return predicate();
            }

        }
    }
}
