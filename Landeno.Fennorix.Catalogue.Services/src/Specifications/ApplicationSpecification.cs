/*
 * Each concrete class passes one fixed category text to the base constructor, and IsSatisfiedBy
 * tests an article's application values against it. The specifications hold no other state, so one
 * instance can be reused for any number of articles.
 */
using System;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    /// <summary>
    /// An article whose LUMsearch application attribute names the category (case is ignored).
    /// The five category pages of the picture search use one each.
    /// </summary>
    public abstract class ApplicationSpecification : ISpecification<Article>
    {
        /// <summary>
        /// Set once by the subclass constructor and never changed afterwards.
        /// </summary>
        private readonly string _application;

        protected ApplicationSpecification(string application)
        {
            _application = application;
        }

        public bool IsSatisfiedBy(Article candidate)
        {
            // An article whose Application is null fails instead of throwing, and an empty
            // collection fails because Any finds nothing. The comparison is ordinal and ignores
            // case, so "indoor" matches "Indoor", but a value with extra spaces does not.
            return candidate.Application != null
                && candidate.Application.Any(a => string.Equals(a.Value, _application, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class IsIndoorLuminaireSpecification : ApplicationSpecification
    {
        public IsIndoorLuminaireSpecification() : base("Indoor") { }
    }

    public class IsIndustryLuminaireSpecification : ApplicationSpecification
    {
        public IsIndustryLuminaireSpecification() : base("Industry") { }
    }

    public class IsOutdoorLuminaireSpecification : ApplicationSpecification
    {
        public IsOutdoorLuminaireSpecification() : base("Outdoor") { }
    }

    public class IsEmergencyLightingSpecification : ApplicationSpecification
    {
        /// <summary>
        /// The category text contains a space, and the stored value must contain it too to match.
        /// </summary>
        public IsEmergencyLightingSpecification() : base("Emergency lighting") { }
    }

    public class IsSpotAndDownlightSpecification : ApplicationSpecification
    {
        public IsSpotAndDownlightSpecification() : base("Spot and downlight") { }
    }
}
