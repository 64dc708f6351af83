/*
 * Fills a lamp energy-label SVG template by replacing {{Name}} placeholders with values from a
 * LampEecLabel. GenerateLabel stores the template and label in fields, then runs the setters in a
 * fixed order, and each setter rewrites the template string through SetText. The finished text is
 * parsed into an XmlDocument. A NullReferenceException in any setter makes the whole call return
 * null instead of a document. Positions for the class marker and its letter come from the enum's
 * integer value, at 15 units per class row.
 */
using System;
using System.Globalization;
using System.Security;
using System.Xml;
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Impl
{
    class LampEecGenerator
    {
        #region Private methods

        private string _template;
        private LampEecLabel _label;

        /// <summary>
        /// Replaces every occurrence of {{variable}}. Once a name is replaced it is gone from the
        /// text, so later calls for the same name change nothing and the first value written wins.
        /// </summary>
        private void SetText(String variable, String value)
        {
            _template = _template.Replace("{{" + variable + "}}", value);
        }


        public XmlDocument GenerateLabel(String labelBase, LampEecLabel label)
        {
            // Both fields are overwritten on every call, so one instance can build several labels
            // in sequence, but calls must not overlap.
            _template = labelBase;
            _label = label;
            try
            {
                SetManufacturerLogo();
                SetProductName();
                SetProductNumber();
                SetWeightedEnergyConsumption();
                SetEecClassHeight();
                SetEecText();
            }
            catch (NullReferenceException)
            {
                return null;
            }

            var xmlDocument = new XmlDocument();
            // LoadXml throws if a substituted value left the markup malformed, and that exception
            // is not caught here.
            xmlDocument.LoadXml(_template);
            return xmlDocument;
        }

        private void SetEecText()
        {
            // Example: an enum value of 2 gives textY 87 and plusY 82. Each step down the scale
            // moves both by 15.
            var textY = 72 + 15 * ((int)_label.EnergyEfficiencyClass - 1);
            var plusY = 67 + 15 * ((int)_label.EnergyEfficiencyClass - 1);
            SetText("EecTextLetterTransform", "translate(65," + textY + ")");
            SetText("EecTextPlusTransform", "translate(75," + plusY + ")");

            // Values not listed here, such as Unset, leave the letter and plus placeholders
            // untouched. LampEecLabel.Validate rejects Unset before generation starts.
            switch (_label.EnergyEfficiencyClass)
            {
                case EnergyEfficiencyClass.App:
                    SetText("EecTextLetter", "A");
                    SetText("EecTextPlus", "++");
                    break;
                case EnergyEfficiencyClass.Ap:
                    SetText("EecTextLetter", "A");
                    SetText("EecTextPlus", "+");
                    break;
                case EnergyEfficiencyClass.A:
                    SetText("EecTextLetter", "A");
                    SetText("EecTextPlus", string.Empty);
                    break;
                case EnergyEfficiencyClass.B:
                    SetText("EecTextLetter", "B");
                    SetText("EecTextPlus", string.Empty);
                    break;
                case EnergyEfficiencyClass.C:
                    SetText("EecTextLetter", "C");
                    SetText("EecTextPlus", string.Empty);
                    break;
                case EnergyEfficiencyClass.D:
                    SetText("EecTextLetter", "D");
                    SetText("EecTextPlus", string.Empty);
                    break;
                case EnergyEfficiencyClass.E:
                    SetText("EecTextLetter", "E");
                    SetText("EecTextPlus", string.Empty);
                    break;
            }
        }

        private void SetEecClassHeight()
        {
            var eecClass = (int)_label.EnergyEfficiencyClass;
            // Example: an enum value of 4 gives translate(58,101).
            var height = 56 + 15 * (eecClass - 1);
            SetText("EecClassTransform", "translate(58," + height + ")");
        }

        private void SetWeightedEnergyConsumption()
        {
            // Rounds up to a whole number and formats it with invariant culture, so 7.2 prints as
            // 8.
            SetText("Consumption", Math.Ceiling(_label.WeightedEnergyConsumption).ToString(CultureInfo.InvariantCulture));
        }

        private void SetProductNumber()
        {
            // Null or empty becomes an empty string. Other values are escaped for XML, so
            // characters such as & or < cannot break the markup.
            SetText("SkuText", string.IsNullOrEmpty(_label.ProductNumber) ? string.Empty : SecurityElement.Escape(_label.ProductNumber));
        }

        private void SetManufacturerLogo()
        {
            // A logo takes precedence over the name: the inner markup of the logo's root svg
            // element is inlined and both name lines are blanked.
            if (_label.ManufacturerLogo != null)
            {
                var logoNode = _label.ManufacturerLogo["svg"];
                if (logoNode != null)
                {
                    SetText("Logo", logoNode.InnerXml);
                }
                else
                {
                    SetText("Logo", string.Empty);
                }

                SetText("ManufacturerNameLine1", string.Empty);
                SetText("ManufacturerNameLine2", string.Empty);
                return;
            }
            
            SetText("Logo", string.Empty);
            if (!string.IsNullOrWhiteSpace(_label.ManufacturerName))
            {
                // Names longer than 15 characters are split into two lines of up to 15. The second
                // line is trimmed and anything past 30 characters is dropped; for example, a
                // 20-character name gives lines of 15 and 5.
                int maxLength = 15;
                if (_label.ManufacturerName.Length > maxLength)
                {
                    var ln = _label.ManufacturerName.Length;
                    SetText("ManufacturerNameLine1", SecurityElement.Escape(_label.ManufacturerName.Substring(0, maxLength)));
                    SetText("ManufacturerNameLine2",  SecurityElement.Escape(_label.ManufacturerName.Substring(maxLength, Math.Min(maxLength, ln - maxLength)).Trim()));
                }
                else
                {
                    SetText("ManufacturerNameLine1", SecurityElement.Escape(_label.ManufacturerName));
                    SetText("ManufacturerNameLine2", string.Empty);
                }
            }
        }

        private void SetProductName()
        {
            if (string.IsNullOrEmpty(_label.ProductName))
            {
                SetText("ProductNameLine1", string.Empty);
                SetText("ProductNameLine2", string.Empty);
                SetText("ProductNameLine3", string.Empty);
                return;
            }

            // Allows up to three rows of 16 characters. Rows 2 and 3 are trimmed and text past 48
            // characters is dropped. Example: 40 characters give rows of 16, 16 and 8.
            int charsPerRow = 16;

            string ln1;
            var ln2 = string.Empty;
            var ln3 = string.Empty;

            if (_label.ProductName.Length > charsPerRow)
            {
                var length = _label.ProductName.Length;
                ln1 = _label.ProductName.Substring(0, charsPerRow);
                ln2 = _label.ProductName.Substring(charsPerRow, Math.Min(charsPerRow, length - charsPerRow)).Trim();
                if (length > charsPerRow*2)
                    ln3 = _label.ProductName.Substring(charsPerRow*2, Math.Min(charsPerRow, length - charsPerRow*2)).Trim();
            }
            else
            {
                ln1 = _label.ProductName;
            }

            SetText("ProductNameLine1", SecurityElement.Escape(ln1));
            SetText("ProductNameLine2", SecurityElement.Escape(ln2));
            SetText("ProductNameLine3", SecurityElement.Escape(ln3));
        }

        #endregion
    }
}
