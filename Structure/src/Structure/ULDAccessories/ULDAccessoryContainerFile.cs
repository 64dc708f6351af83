using System;

namespace Structure.ULDAccessories
{
    /// <summary>A file the accessories refer to by id (pictures, LDCs of modifications).</summary>
    [Serializable]
    public class ULDAccessoryContainerFile
    {
        public int Id { get; set; }

        public string FileName { get; set; }

        public int FileCategory { get; set; }

        public byte[] Content { get; set; }
    }
}
