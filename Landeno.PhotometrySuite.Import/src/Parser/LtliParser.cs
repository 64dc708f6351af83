/*
 * Parses a text photometry format whose first line is a run of four-character header fields,
 * followed by four description lines and then the intensity values. ReadData takes the angle
 * ranges, steps and opening sizes from the header and fills the report number, manufacturer,
 * product name and lamp name. It then builds the gamma and C angle lists and picks a symmetry. The
 * intensities are regrouped from gamma order into C-plane order and passed to LdCreatorForC, which
 * fills a LightDistribution that is scaled to the reference flux, rotated when needed and stored
 * on the first light emitting object. Every read goes through the shared DataReader, LineContent
 * and LineIterator, so the reads must stay in file order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Import.Enums;
using Landeno.PhotometrySuite.Import.Helper;

namespace Landeno.PhotometrySuite.Import.Parser
{
    internal class LtliParser : Parser
    {
        #region technicalData

        /// <summary>
        /// The position of each member is the index of its tag in the list GetMetaData returns, so
        /// the members must stay in header order.
        /// </summary>
        private enum TechnicalData
        {
            NR, FMA, GMA, DFI, DGA, IC, L, W, H, ID, EXTNR, NR2, SYA, SYP
        }

        #endregion

        #region constructor

        public LtliParser(Encoding encoding, bool useFastInterpolation, double ldcTypeThreshold, Validate validate)
            : base(encoding, useFastInterpolation, ldcTypeThreshold, validate)
        {
        }

        #endregion

        #region override methods

        protected override IPhotometryData ReadData()
        {
            var metaDataAsStrings = new List<string>();

            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
            {
                // Only the first line supplies header tags; if that line is missing, the list
                // stays empty and the count check below rejects it.
                metaDataAsStrings = GetMetaData(LineContent.ToCharArray());
            }

            // Too few tags ends the import with an error, and Data is returned with none of the
            // fields below set.
            if (metaDataAsStrings.Count < 9)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, $"Row {LineIterator}: No. of tags is incorrect!"));
                return Data;
            }

            TryParseInt(ref LineIterator, metaDataAsStrings[(int)TechnicalData.IC], out var cStartAngle, "ic start angle", logIssues: false);
            TryParseInt(ref LineIterator, metaDataAsStrings[(int)TechnicalData.FMA], out var cRange, "c-plane range", logIssues: false);
            TryParseInt(ref LineIterator, metaDataAsStrings[(int)TechnicalData.GMA], out var maxGAngle, "max. g-angle", logIssues: false);
            TryParseInt(ref LineIterator, metaDataAsStrings[(int)TechnicalData.DFI], out var cStep, "c-Step", logIssues: false);
            TryParseInt(ref LineIterator, metaDataAsStrings[(int)TechnicalData.DGA], out var gStep, "g-Step", logIssues: false);
            TryParseInt(ref LineIterator, metaDataAsStrings[(int)TechnicalData.L], out var lightOpeningLength, "luminous opening length", logIssues: false);
            TryParseInt(ref LineIterator, metaDataAsStrings[(int) TechnicalData.W], out var lightOpeningWidth, "luminous opening width", logIssues: false);
            TryParseInt(ref LineIterator, metaDataAsStrings[(int) TechnicalData.H], out var lightOpeningHeight, "luminous opening height", logIssues: false);

            // The next three lines are descriptions in fixed order: report number, manufacturer,
            // then product name.
            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
                Data.ChangeModel.Metadata.ReportNumber = SplitDescription(LineContent);

            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
                Data.ChangeModel.Manufacturer = SplitDescription(LineContent);

            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
                Data.ChangeModel.ProductName = SplitDescription(LineContent);
            
            // First throws when Equipments is empty, so the model must already hold one equipment.
            var equipment = Data.ChangeModel.Equipments.First();
            equipment.Count = 1;

            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
            {
                var lampName = SplitDescription(LineContent);
                // A lamp line that is present but empty becomes "Not defined Lamp"; a missing line
                // leaves LampName as it was.
                equipment.LampName = string.IsNullOrEmpty(lampName) ? "Not defined Lamp" : lampName;
            }

            equipment.LuminousFlux = Std.ReferenceFlux;

            // GetAngles divides by the step, so a zero gamma step must stop here before the angles
            // are built.
            if (gStep.Equals(0))
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, $"Row {LineIterator}: Gamma step is 0!"));
                return Data;
            }

            var reverseIValues = false;

            var gammaAngles = GetAngles(maxGAngle, gStep);
            var cAngles = GetAngles(cRange, cStep);
            // reverseIValues is set only for a 90-degree range starting at 0, or a 180-degree
            // range starting at 0 or 90.
            var symmetry = GetSymmetry(cRange, cStartAngle, ref reverseIValues);
            var iLaLeo = SetLeoDimensions(ref lightOpeningLength, ref lightOpeningWidth, ref lightOpeningHeight, symmetry);
            var iValues = ReadValues(cAngles.Count * gammaAngles.Count);

            if (symmetry == LdtSymmetry.Symmetry1)
            {
                for (var i = iValues.Count; i < gammaAngles.Count; i++)
                    iValues.Add("0.0");
            }

            // ltli-file has C-planes as rows instead of columns.
            if (symmetry != LdtSymmetry.Symmetry1)
                iValues = SwapRowsAndColumns(cAngles.Count, gammaAngles.Count, iValues);

            // One LightDistribution object is used through three interfaces, so the creator, the
            // flux scaling and the rotation all change the same instance.
            var ld = new LightDistribution(Data.MsgHandler, Std.ReferenceFlux, false, LdcTypeThreshold);
            var ldc = ld as ILightDistributionCalculator;
            var iChangeAbleLightDist = (IChangeableLightDistribution)ld;
            var iimportExport = (ILightDistributionImportExport)ld;

            var newLdcCreator = new LdCreatorForC(ref LineIterator, 1, 1.0,
                                                      gammaAngles.ToArray(), cAngles.ToArray(), iValues.ToArray(),
                                                  iimportExport);
            newLdcCreator.Create();

            // Scaling comes after Create, and the rotation after scaling, so both act on the
            // filled distribution before the ratios below are read from it.
            iChangeAbleLightDist.SetNewTotalFlux(Std.ReferenceFlux);
            if (reverseIValues)
                iChangeAbleLightDist.RotateZAxisBy(Std.C90Degree);
            Data.ChangeModel.Leos.First().Photometry.LightDistribution = ld;
            Data.ChangeModel.Leos.First().LightEmittingObjectShape = iLaLeo.LightEmittingObjectShape;
            Data.ChangeModel.LightOutputRatio = ldc.GetLightOutputRatio();
            Data.ChangeModel.DownwardFluxFraction = ldc.IntegratedFluxes.GetDownwardPercentage();

            return Data;
        }
        #endregion

        #region private methods

        /// <summary>
        /// A line can add more values than are still needed, so the list may end up longer than
        /// count; later steps use only the first cells they index.
        /// </summary>
        private List<string> ReadValues(int count)
        {
            var values = new List<string>();
            while (values.Count < count)
            {
                // When the file ends early, the missing values are padded with "0.0" so the list
                // still reaches count.
                if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent, ImportConstants.TrimCharacter, "No further values there!"))
                {
                    var missing = count - values.Count;
                    for (var i = 0; i < missing; i++)
                        values.Add("0.0");
                    break;
                }

                var linecontent = LineContent.Split(ImportConstants.SplitCharacter);
                values.AddRange(from str in linecontent where !string.IsNullOrEmpty(str) select str);
            }
            return values;
        }

        /// <summary>
        /// Substring starts at the colon itself, so the colon stays in the result unless
        /// TrimCharacter removes it. A line with no colon is only trimmed.
        /// </summary>
        private string SplitDescription(string lineContent)
        {
            var idx = lineContent.IndexOf(":", StringComparison.Ordinal);
            if (idx == -1)
                return lineContent.Trim(ImportConstants.TrimCharacter);
            var split = lineContent.Substring(idx);
            return split.Trim(ImportConstants.TrimCharacter);
        }

        private List<string> GetAngles(int count, int step)
        {
            // Integer division sets the number of angles. A range of 90 with step 15 gives 7
            // angles, "0.0" to "90.0"; with step 20 it gives 5 angles, "0.0" to "80.0". A range of
            // 0 gives one angle, "0.0".
            var anglesCount = count == 0 ? 1 : count / step + 1;
            var angles = new List<string>(anglesCount);
            for (var i = 0; i < anglesCount; i++)
                angles.Add(string.Format(CultureInfo.InvariantCulture, "{0:F1}", step * i));

            return angles;
        }

        /// <summary>
        /// Splits the line into four-character tags without trimming them. Leftover characters at
        /// the end are dropped, so a 10-character line gives two tags.
        /// </summary>
        private List<string> GetMetaData(IEnumerable<char> lineContent)
        {
            var cachedString = string.Empty;
            var metadata = new List<string>();
            foreach (var c in lineContent)
            {
                cachedString += c;
                if (cachedString.Length != 4)
                    continue;
                metadata.Add(cachedString);
                cachedString = string.Empty;
            }

            return metadata;
        }

        /// <summary>
        /// A C range of 0 means Symmetry1, 90 means Symmetry4 and 180 means Symmetry3 when the
        /// start is 0, otherwise Symmetry2. Any other range means Symmetry0.
        /// </summary>
        private LdtSymmetry GetSymmetry(int cRange, int ic, ref bool reverseIValues)
        {
            if (cRange == 0)
                return LdtSymmetry.Symmetry1;

            if (cRange == 90)
            {
                if (ic == 0)
                    reverseIValues = true;
                return LdtSymmetry.Symmetry4;
            }

            if (cRange == 180)
            {
                if (ic == 0 || ic == 90)
                    reverseIValues = true;
                if (ic == 0)
                    return LdtSymmetry.Symmetry3;
                return LdtSymmetry.Symmetry2;
            }

            return LdtSymmetry.Symmetry0;
        }

        /// <summary>
        /// The input holds all C planes for one gamma before the next gamma. With cCount 2 and
        /// gCount 3, [c0g0,c1g0,c0g1,c1g1,c0g2,c1g2] becomes [c0g0,c0g1,c0g2,c1g0,c1g1,c1g2].
        /// </summary>
        private List<string> SwapRowsAndColumns(int cCount, int gCount, List<string> iValues)
        {
            var dest = new List<string>();
            for (var i = 0; i < cCount; i++)
            {
                for (var j = 0; j < gCount; j++)
                    dest.Add(iValues[i + j * cCount]);
            }

            return dest;
        }

        /// <summary>
        /// Non-positive width or length becomes 10, and a height of -1 becomes 0. Other negative
        /// values are made positive, and each value is multiplied by 10. For example L=5, W=0, H=-1
        /// gives length 50, width 100 and height 0, and width is set to 0 under Symmetry1.
        /// </summary>
        private ILightEmittingObjectMutable SetLeoDimensions(ref int length, ref int width, ref int height, LdtSymmetry symmetry)
        {
            if (width <= 0)
                width = 10;
            if (length <= 0)
                length = 10;
            if (height == -1)
                height = 0;

            height = Math.Abs(height);
            width = Math.Abs(width);
            length = Math.Abs(length);

            if (symmetry == LdtSymmetry.Symmetry1)
                width = 0;

            // The first light emitting object is changed in place and also returned, so ReadData
            // can read its shape from the same object.
            var iLaLeo = Data.ChangeModel.Leos.First();
            iLaLeo.Length = length * 10;
            iLaLeo.Width = width * 10;
            iLaLeo.HeightC0 = height * 10;
            iLaLeo.HeightC90 = height * 10;
            iLaLeo.HeightC180 = height * 10;
            iLaLeo.HeightC270 = height * 10;
            iLaLeo.DetermineShape();

            return iLaLeo;
        }
        #endregion
    }
}
