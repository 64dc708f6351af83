using System;
using System.Collections.Generic;
using StructureEnums;

namespace Structure.LUMsearchManufFeatures.Features
{
    /// <summary>
    /// The sketches of an article: its files of the sketch sub type, each at most once, as the product
    /// picture provider does for its sub type. Any exception yields an empty list.
    /// </summary>
    [Serializable]
    public class RealDataSketchImageProvider : ISketchImageProvider
    {
        public List<File> GetFiles(Article articleReference)
        {
            try
            {
                List<File> sketches = new List<File>();
                foreach (File file in articleReference.Files)
                    if (file.NodeSubType == (int)FileSubType.Sketch)
                        if (!sketches.Contains(file))
                            sketches.Add(file);

                return sketches;
            }
            catch { /* IGNORE */ }

            return new List<File>();
        }
    }
}
