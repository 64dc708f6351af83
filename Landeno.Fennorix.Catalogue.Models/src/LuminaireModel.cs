using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Models
{
    /// <summary>
    /// One row of the article lists of the product family and the technical search; RxArticle is
    /// the catalogue article it shows.
    /// </summary>
    public class LuminaireModel
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public double Power { get; set; }
        public double Flux { get; set; }
        public string ColorTemperature { get; set; }
        public string Description { get; set; }

        /// <summary>The dimming options (Swedish "ljusreglering").</summary>
        public string Ljusreglering { get; set; }

        public string Sensor { get; set; }
        public int LampCount { get; set; }
        public string Family { get; set; }
        public Article RxArticle { get; set; }
    }
}
