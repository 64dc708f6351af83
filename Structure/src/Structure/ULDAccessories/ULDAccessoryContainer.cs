/*
 * Serializable bundle of accessories, their combinations, modifications keyed by lists of ints,
 * and files. Every collection starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Structure.ULDAccessories.Shared;
using Structure.ULDAccessories.ULDModifications;

namespace Structure.ULDAccessories
{
    [Serializable]
    public class ULDAccessoryContainer
    {
        public List< ULDAccessory > Accessories { get; set; } = new List< ULDAccessory >();

        public List< ULDAccessoryCombination > Combinations { get; set; } = new List<ULDAccessoryCombination>();

        /// <summary>
        /// JSON object keys must be strings, which is why a custom converter is needed here. In
        /// memory, List&lt;int&gt; keys match by reference, not by contents.
        /// </summary>
        [JsonConverter( typeof( DeepDictionaryConverter< List< int >, ULDModification>))]
        public Dictionary< List< int >, ULDModification > Modifications { get; set; } = new Dictionary<List<int>, ULDModification >();

        public List< ULDAccessoryContainerFile > Files { get; set; } = new List< ULDAccessoryContainerFile >();
    }
}
