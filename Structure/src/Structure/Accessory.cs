using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>An accessory of a luminaire (Accessory table) with its pictures and spectrum.</summary>
    [Serializable]
    public class Accessory : BasicFilesObject
    {
        public int AccessoryType { get; set; }
        public string Ean { get; set; }
        public double FluxCorrectionFactor { get; set; }
        public File Picture { get; set; }
        public File Picture2 { get; set; }
        public Spectrum SpectrumRef { get; set; }
    }

    /// <summary>A modification of a luminaire by accessories: refers to the node it changes, with its files (e.g. another LDC).</summary>
    [Serializable]
    public class Modification : BasicFilesObject
    {
        public int ReferenceNodeId { get; set; }
    }

    /// <summary>The modifications that go together with one modification.</summary>
    [Serializable]
    public class ModificationCombi : BasicObject
    {
        public List<Modification> Modifications { get; set; } = new List<Modification>();
    }
}
