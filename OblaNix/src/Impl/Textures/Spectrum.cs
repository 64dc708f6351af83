/*
 * Holds a texture's spectrum values; SpectrumData starts as an empty list so writers can iterate
 * it without a null check.
 */
using System.Collections.Generic;
using OblaNix.Abstract.Enums;

namespace OblaNix.Impl.Textures
{
    public class Spectrum
    {
        public double SpectrumColorTemperature { get; set; }
        public SpectrumType SpectrumType { get; set; }
        public int FrequencyCount { get; set; }
        public IList<double> SpectrumData { get; set; }

        public Spectrum()
        {
            SpectrumData = new List<double>();
        }
    }
}
