/*
 * Gives Some and None a shared base with a fluent matching API. Some(func) records the transform
 * for a present value, and the returned context's None overload records the fallback, builds an
 * OptionVisitor and lets the option accept it. Double dispatch through Accept picks the matching
 * Visit overload, so only one of the two functions runs.
 */
using System;


namespace Landeno.Fennorix.Catalogue.Services.Options
{
    internal abstract class Option<T>
    {
        internal abstract TResult Accept<TResult>(OptionVisitor<T, TResult> visitor);

        public ISomeContext<T, TResult> Some<TResult>(Func<T, TResult> func)
        {
            var visitorBuilder = new OptionVisitorBuilder<T, TResult>();
            visitorBuilder.Some(func);

            return new SomeContextHelper<T, TResult>(this, visitorBuilder);
        }

        private class SomeContextHelper<TSome, TResult> : ISomeContext<TSome, TResult>
        {
            private readonly OptionVisitorBuilder<TSome, TResult> _builder;
            private readonly Option<TSome> _option;

            public SomeContextHelper(Option<TSome> option, OptionVisitorBuilder<TSome, TResult> builder)
            {
                _option = option;
                _builder = builder;
            }

            public TResult None(Func<INoneContext<TResult>, TResult> predicate)
            {
                return _option.Accept(_builder.None(predicate).Build());
            }

            public TResult None(TResult defaultValue)
            {
                return _option.Accept(_builder.None( x => x.Default( defaultValue )).Build() );
            }

        }
    }
}
