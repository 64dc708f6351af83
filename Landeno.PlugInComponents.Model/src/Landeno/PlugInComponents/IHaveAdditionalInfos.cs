/*
 * Common shape for models that carry string key-value infos plus file, PDF and picture
 * dictionaries of AdditionalFile entries keyed by int.
 */
using System.Collections.Generic;

namespace Landeno.PlugInComponents;

public interface IHaveAdditionalInfos
{
    Dictionary<string, string>? AdditionalInfos { get; set; }
    Dictionary<int, AdditionalFile>? AdditionalFiles { get; set; }
    Dictionary<int, AdditionalFile>? AdditionalPdfs { get; set; }
    Dictionary<int, AdditionalFile>? AdditionalPictures { get; set; }
}
