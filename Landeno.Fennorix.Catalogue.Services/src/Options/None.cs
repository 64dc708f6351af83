using System;

namespace Landeno.Fennorix.Catalogue.Services.Options
{
    /// <summary>
    /// Option welche keine gültige Lösung findet.
    /// </summary>
    /// <typeparam name="T">Beliebiger Type</typeparam>
    internal class None<T> : Option<T>, IOption<T>
    {
        /// <summary>
        /// Double dispatch: selects the visitor's None overload, which runs the none branch.
        /// </summary>
        internal override TResult Accept<TResult>(OptionVisitor<T, TResult> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
