using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    /// <summary>
    /// An article with the given value among the values one source reads from it; the technical
    /// search adds one of these per drop-down that is not on its placeholder.
    /// </summary>
    public abstract class ArticleValueSpecification : ISpecification<Article>
    {
        private readonly Func<Article, IEnumerable<string>> _source;
        private readonly string _value;

        protected ArticleValueSpecification(Func<Article, IEnumerable<string>> source, string value)
        {
            _source = source;
            _value = value;
        }

        public bool IsSatisfiedBy(Article candidate)
        {
            return (_source(candidate) ?? Enumerable.Empty<string>()).Any(v => v == _value);
        }
    }

    public class MountingTypeSpecification : ArticleValueSpecification
    {
        public MountingTypeSpecification(string mountingType)
            : base(a => a.MountingTypes?.Select(m => m.MountingType), mountingType) { }
    }

    public class DcLightDistributionSpecification : ArticleValueSpecification
    {
        public DcLightDistributionSpecification(string lightDistribution)
            : base(a => a.DCLightDistribution?.Select(d => d.Value), lightDistribution) { }
    }

    public class ProtectionSpecification : ArticleValueSpecification
    {
        public ProtectionSpecification(string protection)
            : base(a => a.DCProtection?.Select(d => d.Value), protection) { }
    }
}
