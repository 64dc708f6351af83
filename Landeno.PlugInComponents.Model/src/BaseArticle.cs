/*
 * Shared base for Article and Lamp, holding name, number, picture and description ids and an Ldc
 * id. It also holds the additional info and file dictionaries and the groups, keyed by group name
 * in a ConcurrentDictionary.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Landeno.PlugInComponents.Model;

public class BaseArticle : BaseAttributes
{
    public string? Name { get; set; }
    public string? Number { get; set; }
    public int Picture { get; set; }
    public string? DescriptionText { get; set; }
    public int DescriptionId { get; set; }
    public int Ldc { get; set; }
    /// <summary>
    /// Both timestamps are plain strings, so comparing them compares text, not points in time.
    /// </summary>
    public string? UserTimeStamp { get; set; }
    public string? LastModifiedTimeStamp { get; set; }

    // AdditionalInfos
    public Dictionary<string, string>? AdditionalInfos { get; set; }

    // Additional Filenames
    public Dictionary<int, AdditionalFile>? AdditionalFiles { get; set; }

    // Additional Pdfs
    public Dictionary<int, AdditionalFile>? AdditionalPdfs { get; set; }

    // Additional Pictures
    public Dictionary<int, AdditionalFile>? AdditionalPictures { get; set; }

    // Groups Of Articles
    public ConcurrentDictionary<string, Group>? Groups { get; set; }
}
