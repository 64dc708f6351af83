/*
 * Formats each article's three dimensions as one text value, with each subclass supplying the
 * width, length and height selectors. Each value is multiplied by 1000, printed in the current UI
 * culture and joined with an mm suffix. The result is lazy, so the selectors run only when it is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;
using System.Globalization;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    public abstract class DimensionsBaseQuery : IQuery<Article>
    {
        private Func<Article, double> _width;
        private Func<Article, double> _length;
        private Func<Article, double> _height;

        protected DimensionsBaseQuery(Func<Article, double> width, Func<Article, double> length, Func<Article, double> height)
        {
            _width = width;
            _length = length;
            _height = height;
        }

        public IEnumerable<object> FindAll(IEnumerable<Article> dataContext)
        {
            return dataContext.Select(article =>
            {
                var width = _width(article);
                var length = _length(article);
                var height = _height(article);

                // The product is positive when all three values are positive or exactly two are
                // negative; any zero gives "-" for the whole article. For example, 0.5, 0.25 and 2
                // yield "500 x 250 x 2000 mm", while in the two-negative case each negative part
                // prints as "-".
                if (width * length * height > 0)
                    return DimensionAsText(width) + " x " + DimensionAsText(length) + " x " + DimensionAsText(height) + " mm";
                else
                    return "-";
            });
        }


        private string DimensionAsText(double dimension)
        {
            return dimension > 0 ?
                (dimension * 1000).ToString(CultureInfo.CurrentUICulture) :
                "-";
        }
    }
}
