/*
 * Finds a value's position in an OrderedDictionary by scanning the entries in order and comparing
 * by reference, returning -1 when nothing matches.
 */
using System.Collections.Specialized;

namespace Landeno.Fennorix.Catalogue.ViewModels.Extensions
{
    public static class OrderedDictionaryExtensions
    {
        public static int IndexOf(this OrderedDictionary dictionary, object value)
        {
            for (int i = 0; i < dictionary.Count; i++)
            {
                if (dictionary[i] == (object) value) 
                    return i;
            }
            return -1;
        }
    }
}
