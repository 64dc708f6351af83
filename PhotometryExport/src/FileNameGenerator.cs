/*
 * Builds an export file name for an article, either by filling a placeholder pattern with article,
 * equipment and lamp values or by joining the article name and number when no pattern is set. The
 * one-argument overload wraps the article's default equipment and lamp in a LampData and hands it
 * to the full overload. The full overload takes lamp values from a module and channel when the
 * LampData holds a module, and otherwise from its equipment and lamp. The result always passes
 * through Helper.CreateProperFileName.
 */
using System;
using System.Globalization;
using System.Linq;
using Landeno.PhotometrySuite.Core.Public;
using Structure;

namespace PhotometryExport
{
    public class FileNameGenerator
    {
        private readonly string _fileNamePattern;
        /// <summary>
        /// The invariant culture writes numbers with a period as the decimal separator on every
        /// machine, so names do not change with the user's locale.
        /// </summary>
        private readonly CultureInfo _culture = CultureInfo.InvariantCulture;

        public FileNameGenerator(string fileNamePattern)
        {
            _fileNamePattern = fileNamePattern;
        }

        public string CreateFromFileNamePattern(Article article)
        {
            var equipment = article.GetDefaultEquipment();
            var lampGeometry = article.GetDefaultLamp();
            // Only Equip and Lamp are filled in here. The full overload reads them when
            // lampData.Module is null.
            var lampData = new LampData()
            {
                Equip = equipment,
                Lamp = lampGeometry
            };
            return CreateFromFileNamePattern(article, lampData);
        }

        public string CreateFromFileNamePattern(Article article, LampData lampData, Channel channel = null)
        {
            string fileName;
            // A null, empty or whitespace pattern gives, for example, Spot_4711 for name Spot and
            // number 4711. The lamp replacements below then find nothing to replace.
            if (string.IsNullOrWhiteSpace(_fileNamePattern))
            {
                fileName = $"{article.GetName()}_{article.GetNumber()}";
            }
            else
            {
                // Placeholders missing from the pattern are no-ops, and text that matches no
                // placeholder stays in the name literally.
                fileName = _fileNamePattern.Replace("<Manufacturer_Name>", article.Manufacturer);
                fileName = fileName.Replace("<Article_ID>", article.ID.ToString());
                fileName = fileName.Replace("<Article_Name>", article.GetName());
                fileName = fileName.Replace("<Article_Number>", article.GetNumber());
                fileName = fileName.Replace("<Article_Identifier>", article.InternalIdentifier);
                fileName = fileName.Replace("<Article_EAN>", article.Ean);
            }
            if (lampData.Module != null)
            {
                var module = lampData.Module;
                // The channel falls back from the argument to the module's first channel, then to
                // a new Channel, so channel is not null when lampName is built.
                channel = channel ?? module.Channels.FirstOrDefault() ?? new Channel();
                var lampName = module.GetName().ToString(_culture) + " " + channel.InternalName;
                var equipmentPower = module?.TotalLoad ?? 0;
                // When the module reports no total load, power is summed per channel as lamp power
                // times lamp count: 10 W × 2 plus 5 W × 1 gives 25.
                if (equipmentPower.IsZero())
                {
                    equipmentPower = module.Channels
                                        .Sum(ch => ch.Lamp.LampData.Power * ch.Equipment.NoLamps);
                }
                var flux = module.Channels
                                 .Sum(ch => ch.Lamp.LampData.Flux * ch.Equipment.NoLamps);
                fileName = fileName.Replace("<Equipment_Power>", equipmentPower.ToString(_culture));
                fileName = fileName.Replace("<Lamp_Name>", lampName);
                // In the module case these three placeholders are replaced by empty text.
                fileName = fileName.Replace("<Lamp_Number>", String.Empty);
                fileName = fileName.Replace("<Lamp_Flux>", flux.ToString(_culture));
                fileName = fileName.Replace("<Lamp_ColorTemperature>", String.Empty);
                fileName = fileName.Replace("<Lamp_Power>", String.Empty);
            }
            else
            {
                var equip = lampData.Equip;
                var lamp = lampData.Lamp;
                // If the equipment or lamp is null, the replacement value is null, and
                // string.Replace then removes the placeholder instead of throwing.
                fileName = fileName.Replace("<Equipment_Power>", equip?.TotalLoad.ToString(_culture));
                fileName = fileName.Replace("<Lamp_Name>", lamp?.GetName().ToString(_culture));
                fileName = fileName.Replace("<Lamp_Number>", lamp?.GetNumber().ToString(_culture));
                fileName = fileName.Replace("<Lamp_Flux>", lamp?.LampData?.Flux.ToString(_culture));
                fileName = fileName.Replace("<Lamp_ColorTemperature>", lamp?.LampData?.ColorTemperature?.ToString(_culture));
                fileName = fileName.Replace("<Lamp_Power>", lamp?.LampData?.Power.ToString(_culture));
            }
            return Helper.CreateProperFileName(fileName);
        }
    }
}
