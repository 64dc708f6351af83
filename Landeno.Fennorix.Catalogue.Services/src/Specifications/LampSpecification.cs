/*
 * Matches articles by a property of their lamps, in either a string or an int flavour chosen by
 * the constructor used; subclasses pick the lamp property. An article passes if any of its lamps
 * has a value equal to one of the search values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    public abstract class LampSpecification : ISpecification<Article>
    {
        private Func<Lamp, string> _sourceForStrings;

        private IEnumerable<string> _valuesForStrings;

        private Func<Lamp, int> _sourceForInts;

        private IEnumerable<int> _valuesForInts;


        protected LampSpecification(Func<Lamp, string> source, string value)
            : this(source, new[] { value })
        {
            
        }


        protected LampSpecification(Func<Lamp, string> source, IEnumerable<string> values)
        {
            _sourceForStrings = source;
            _valuesForStrings = values;
        }


        protected LampSpecification(Func<Lamp, int> source, int value)
            : this(source, new[] { value })
        {

        }


        protected LampSpecification(Func<Lamp, int> source, IEnumerable<int> values)
        {
            _sourceForInts = source;
            _valuesForInts = values;
        }


        public bool IsSatisfiedBy(Article candidate)
        {
            // The string selector is checked first; the fields of the other flavour stay null.
            if (_sourceForStrings != null)
                return FilterByString(candidate);

            if (_sourceForInts != null)
                return FilterByInt(candidate);

            // Reached only when neither selector was set.
            throw new ArgumentException("Mächtiger badaboom");
        }


        private bool FilterByString(Article candidate)
        {
            // If no search value has visible text (an empty list, or only null or blank entries),
            // every article passes. Otherwise blank lamp values are ignored and matching is exact
            // and case-sensitive, so the search values "WW" and "" match a lamp with "WW" but not
            // one with "ww".
            return !_valuesForStrings.Any(x => !string.IsNullOrWhiteSpace(x)) ||
                candidate.Lamps.Select(_sourceForStrings).Any(x => !string.IsNullOrWhiteSpace(x) && _valuesForStrings.Any(x.Equals));
        }


        private bool FilterByInt(Article candidate)
        {
            // Unlike the string case, an empty value list matches nothing and there is no
            // wildcard.
            return candidate.Lamps.Select(_sourceForInts).Any(x => _valuesForInts.Any(x.Equals));
        }

    }
}
