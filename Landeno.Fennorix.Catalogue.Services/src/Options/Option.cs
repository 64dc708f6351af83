namespace Landeno.Fennorix.Catalogue.Services.Options
{
    /// <summary>
    /// Helper class zum erzeugen eines Some<> oder None<> Optionen
    /// </summary>
    public struct Option
    {
        /// <summary>
        /// Wraps any value, including null, as Some. The null check lives in ToOption.
        /// </summary>
        public static IOption<T> Some<T>(T obj)
        {
            return new Some<T>(obj);
        }

        /// <summary>
        /// The argument is ignored; this always yields an empty None.
        /// </summary>
        public static IOption<T> None<T>(T obj)
        {
            return new None<T>();
        }

        public static IOption<T> None<T>()
        {
            return new None<T>();
        }
    }
}
