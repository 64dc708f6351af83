/*
 * Declares a settable attribute: its type, id and replication id, display texts keyed by language
 * id, and its value as an untyped object.
 */
using System.Collections.Generic;
using Structure.LumSearchDataAccess.DataStructure;

namespace Structure.LumSearchDataAccess.Interfaces
{
    /// <summary>A LumSearch attribute with its value.</summary>
    public interface IArticleAttribute
    {
        AttributeType Type { get; set; }
        int Id { get; set; }
        string ReplicationId { get; set; }
        List<KeyValuePair<int, string>> Translations { get; set; }
        object Data { get; set; }
    }
}
