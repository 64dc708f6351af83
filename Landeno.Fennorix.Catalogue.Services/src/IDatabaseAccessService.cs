/*
 * Exposes loaded catalogue data as concurrent dictionaries, plus a settable database path and DBA
 * structure, an event that follows search table parsing, and operations that take a profile byte
 * array, a picture id or an article with a file name.
 */
using System;
using System.Collections.Concurrent;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services
{
    public interface IDatabaseAccessService
    {
        ConcurrentDictionary<int, Article> Articles { get; }
        ConcurrentDictionary<int, Lamp> Lamps { get; }
        /// <summary>
        /// Unlike the other collections, groups are keyed by string rather than int.
        /// </summary>
        ConcurrentDictionary<string, Group> Groups { get; }
        ConcurrentDictionary<int, Leo> Leos { get; }
        ConcurrentDictionary<int, Region> Regions { get; }
        string PathToDatabase { get; set; }
        Structure.DBA Dba { get; set; }

        /// <summary>
        /// Carries no arguments, so handlers must read the dictionaries themselves after it fires.
        /// </summary>
        event Action SearchTableParsed;

        void RunStructureGenerator(byte[] searchTableProfile);
        byte[] GetFileContentById(int pictureId);
        void SaveAsUld(Structure.Article structureArticle, string fileName);
    }
}
