namespace Landeno.Fennorix.Catalogue.Services.Options
{
    /// <summary>
    /// Option die ein gültiges Element enthält.
    /// </summary>
    /// <typeparam name="T">Beliebiger Type</typeparam>
    internal class Some<T> : Option<T>, IOption<T>
    {
        /// <summary>
        /// The value is fixed at construction. The private setter keeps it read-only from outside.
        /// </summary>
        public Some(T value)
        {
            Value = value;
        }

        internal T Value { get; private set; }

        internal override TResult Accept<TResult>(OptionVisitor<T, TResult> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
