using System.IO;
using System.Linq;
using OpenMcdf;
using Structure.RalneRen;
using UnifiedLuminaireDataTools.Impl.Uld;

namespace Structure
{
    /// <summary>Writes a catalogue article as a luminaire data (ULD) file, and sends it into the open RalneRen project.</summary>
    public static partial class ULDEngine
    {
        /// <summary>The ULD file of an article: the product with its texts per language (ULD product of the luminaire data tools).</summary>
        public static byte[] CreateUld(Article article)
        {
            var product = new UldProduct
            {
                ArticleId = article.ID,
                Manufacturer = article.Manufacturer ?? string.Empty,
                GlobalId = article.InternalIdentifier ?? string.Empty,
            };
            var languages = article.LangDepInfos.SelectMany(info => info.Translations.Keys).Distinct().DefaultIfEmpty(0);
            foreach (var language in languages)
                product.Texts[(ushort)language] = new ProductTextContainer
                {
                    ArticleName = article.GetName(language),
                    ArticleNo = article.GetNumber(language),
                    OrderNo = article.GetNumber(language),
                    Description = article.GetDescription(language),
                };

            using (var stream = new MemoryStream())
            {
                using (var compoundFile = CompoundFile.Create(stream, Version.V3))
                {
                    product.Save(compoundFile.RootStorage);
                    compoundFile.Save();
                }

                return stream.ToArray();
            }
        }

        public static void SaveAsUld(Article article, string fileName) => System.IO.File.WriteAllBytes(fileName, CreateUld(article));

        /// <summary>Creates the ULD file of an article and puts it into the open RalneRen project (replacing a file of the same name when replace is set).</summary>
        public static void CreateULDAndSendToProject(Article article, bool replace) =>
            RalneRenHost.ReceiveUld(Helper.CreateProperFileName(article.GetName(0) is string name && name.Length > 0 ? name : article.InternalName ?? article.ID.ToString()) + ".uld",
                CreateUld(article), replace);
    }
}
