using System.Collections.Generic;
using Structure;

namespace EcrionReporter
{
    /// <summary>
    /// The data of a data sheet, filled by name and rendered through its stylesheet into a PDF.
    /// </summary>
    public interface IEcrionStructure
    {
        void AssignText(string name, string text);

        void AssignPicture(string name, byte[] picture);

        void AssignArticleList(string name, List<Article> articles, int lcid);

        void AssignLampList(string name, List<LampGeometry> lamps, int lcid);

        /// <summary>Groups of this node subtype are left out of the article and lamp lists.</summary>
        void HideGroup(int nodeSubType);

        void Render();

        void DeleteTempFiles();
    }
}
