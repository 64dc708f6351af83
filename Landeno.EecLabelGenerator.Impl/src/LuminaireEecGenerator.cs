/*
 * Fills a luminaire energy-label SVG template from a LuminaireEecLabel by replacing {{Name}}
 * placeholders. GenerateLabel runs the text, image and logo setters first. It then picks a layout
 * based on which efficiency ranges are empty: a bulb bracket drawn from RelativeEfficiency, an LED
 * bracket drawn from AbsoluteEfficiency, or both side by side. Because SetText changes only
 * placeholders still present, the first value written wins and the later fixed assignments act as
 * defaults. Any placeholder still left is stripped before the text is parsed, and a
 * NullReferenceException anywhere makes the result null.
 */
using System;
using System.Globalization;
using System.Security;
using System.Text.RegularExpressions;
using System.Xml;
using Landeno.EecLabelGenerator.Contract;


namespace Landeno.EecLabelGenerator.Impl
{
    class LuminaireEecGenerator
    {
        /// <summary>
        /// Bracket shape shared by both brackets; the bracket transforms stretch it vertically to
        /// cover the range of classes.
        /// </summary>
        private const string BracketString = "<path preserveAspectRatio=\"none\" fill=\"#418EC6\" d=\"M0.021,58.574v-1.422l2.109-0.048c0.912-0.031,1.805-0.324,2.678-0.878c0.875-0.553,1.445-1.288,1.711-2.204c0.15-0.537,0.229-1.47,0.229-2.797V33.952c0-1.201,0.018-1.944,0.057-2.229c0.15-0.726,0.551-1.343,1.197-1.848c0.645-0.506,1.424-0.822,2.336-0.949c-1.559-0.6-2.584-1.437-3.078-2.512c-0.342-0.728-0.512-1.944-0.512-3.651V7.454V4.75c-0.115-0.916-0.57-1.659-1.369-2.229c-0.912-0.664-1.9-0.994-2.963-0.994H0.021V0.104h2.395c1.785,0,3.361,0.491,4.73,1.471C8.741,2.745,9.54,4.119,9.54,5.699v16.068c0,1.454,0.057,2.435,0.17,2.939c0.229,0.948,0.76,1.754,1.596,2.418c0.646,0.506,1.406,0.885,2.281,1.138v1.327c-0.875,0.032-1.674,0.253-2.395,0.664c-0.875,0.474-1.406,1.185-1.596,2.133C9.558,32.64,9.54,33.572,9.54,35.183V52.79c0,1.738-0.799,3.177-2.395,4.314c-1.369,0.979-3.041,1.47-5.016,1.47l0,0H0.021L0.021,58.574z\"/>";

        /// <summary>
        /// Working copy of the template, rewritten by every SetText call during one GenerateLabel
        /// run.
        /// </summary>
        private string _template;
        private LuminaireEecLabel _label;

        /// <summary>
        /// Replaces all occurrences of {{variable}}. After that the name is gone from the text, so
        /// repeated calls for it have no effect unless the value itself contains the placeholder
        /// again, as AddCrossNode's value does.
        /// </summary>
        private void SetText(String variable, String value)
        {
            _template = _template.Replace("{{" + variable + "}}", value);
        }

        public XmlDocument GenerateLabel(String labelBase, LuminaireEecLabel label)
        {
            _template = labelBase;
            _label = label;
            try
            {
                SetProductImage();
                SetManufacturerLogo();
                SetProductNumber();
                SetRegulationNumber();
                SetProductName();
                SetCross();

                // An empty AbsoluteEfficiency means there is no LED range. Only the bulb bracket
                // and the sold-with text are drawn, and every LED placeholder is cleared.
                if (label.AbsoluteEfficiency.IsEmpty())
                {
                    SetInfoText(label.Translations.CompatibleWithBulbs);
                    SetEnergyEfficiencyClass(label.Translations.SoldWithBulb.NumberOfLines);
                    SetBracketAndBulb(false);
                    SetSoldText(label.EnergyEfficiencyClass, label.Translations.SoldWithBulb);
                    // The divider above the sold text is drawn only when a sold class is given.
                    if (label.EnergyEfficiencyClass != EnergyEfficiencyClass.Unset)
                    {
                        SetBottomLine();
                    }
                    SetText("LedBracket", string.Empty);
                    SetText("LedBracketText", string.Empty);
                    SetText("LedBox", string.Empty);
                    SetText("LedTextTransform", "translate(0,0)");
                }

                // An empty RelativeEfficiency means LED only: the LED bracket and the boxed lamp
                // text are drawn.
                if (label.RelativeEfficiency.IsEmpty())
                {
                    SetInfoText(label.Translations.ContainsLed);
                    SetLedText(label.Translations.LampCannotBeChanged);

                    SetBracketAndLedString(false);
                    SetLedBox();
                }

                // When both ranges are set, the two brackets share the class scale. A sold class
                // adds the sold text and divider; otherwise the LED text and box take that space.
                if (!label.RelativeEfficiency.IsEmpty() && !label.AbsoluteEfficiency.IsEmpty())
                {
                    SetInfoText(label.Translations.ContainsLedAndSocket);

                    // Lower enum values are better classes, so a range that reaches A or better
                    // shifts both brackets so they do not overlap.
                    if (label.RelativeEfficiency.Min <= EnergyEfficiencyClass.A)
                    {
                        SetBracketAndBulb(true);
                        SetBracketAndLedString(true);
                    }
                    else
                    {
                        SetBracketAndBulb(false);
                        SetBracketAndLedString(false);
                    }

                    if (label.EnergyEfficiencyClass != EnergyEfficiencyClass.Unset)
                    {
                        SetEnergyEfficiencyClass(label.Translations.SoldWithBulb.NumberOfLines);
                        SetSoldText(label.EnergyEfficiencyClass, label.Translations.SoldWithBulb);
                        SetBottomLine();
                    }
                    else
                    {
                        SetLedText(label.Translations.LedLampCannotBeChanged);
                        SetLedBox();
                    }
                }

                // Text lines that a layout left unfilled are filled here from a new, default text
                // block.
                FillLines("SoldTextLine", 3, new EecTextBlock());
                FillLines("LedTextLine", 3, new EecTextBlock());

                // These fixed values take effect only where no earlier step replaced the
                // placeholders. Setting Cross to empty also removes the trailing {{Cross}} that
                // AddCrossNode keeps appending.
                SetText("SoldClassTransform", "matrix(1,0,0,1,113,237)");
                SetText("Cross", string.Empty);

                SetText("LedBracketTransform", "matrix(1, 0, 0, 0.75, 70, 100)");
                SetText("LedBracketTextTransform", "translate(85, 115)");
                // What no layout drew (bracket, bulb, LED box, bottom line, sold class) is left out.
                _template = Regex.Replace(_template, @"\{\{\w+\}\}", string.Empty);
            }
            catch (NullReferenceException)
            {
                // Returning null lets LuminaireEecLabel.Generate return null instead of throwing.
                return null;
            }

            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(_template);
            return xmlDocument;
        }

        private void FillLines(string var, int count, EecTextBlock textBlock)
        {
            for (int i = 1; i <= count; i++)
            {
                if (textBlock.NumberOfLines >= i)
                {
                    SetText(var + i, textBlock.Lines[i - 1]);
                }
                else
                {
                    SetText(var + i, string.Empty);
                }
            }
        }

        private void SetLedBox()
        {
            SetText("LedBox", "<rect stroke-width=\"0.5\" x=\"5\" y=\"214\" width=\"122\" height=\"35\" fill=\"white\" stroke=\"#418EC6\"/>");
        }

        private void SetBottomLine()
        {
            SetText("BottomLine", "<line  fill=\"none\" stroke=\"#418EC6\" x1=\"5.434\" y1=\"214.298\" x2=\"127.135\" y2=\"214.298\"/>");
        }

        private void SetLedText(EecTextBlock textBlock)
        {
            // More than two lines start 5 units higher, at 225 instead of 230.
            SetText("LedTextTransform", textBlock.NumberOfLines > 2 ? "translate(10, 225)" : "translate(10, 230)");
            FillLines("LedTextLine", 3, textBlock);
        }

        private void SetSoldText(EnergyEfficiencyClass eeClass, EecTextBlock textBlock)
        {
            // Without a sold class the sold lines are blanked, even if translations exist.
            FillLines("SoldTextLine", 3, eeClass == EnergyEfficiencyClass.Unset ? new EecTextBlock() : textBlock);
        }

        private void SetInfoText(EecTextBlock textBlock)
        {
            var inLines = textBlock.NumberOfLines;
            // Longer info text starts higher: six or more lines at y 45, four or five at 48, and
            // fewer at 55. Up to six lines are filled.
            if (inLines >= 6)
            {
                SetText("InfoTextTransform", "translate(45,45)");
            }
            else if (inLines >= 4)
            {
                SetText("InfoTextTransform", "translate(45,48)");
            }
            else
            {
                SetText("InfoTextTransform", "translate(45,55)");
            }

            FillLines("InfoTextLine", 6, textBlock);
        }

        private void SetCross()
        {
            // Each class outside both ranges gets a cross on its row, except Unset. Example: a
            // value of 4 that lies outside both ranges gives a cross at y 145.
            foreach (var o in Enum.GetValues(typeof (EnergyEfficiencyClass)))
            {
                var useAbsoluteHeatHazardClass = _label.IsInRange((EnergyEfficiencyClass) o, _label.AbsoluteEfficiency.Min, _label.AbsoluteEfficiency.Max);
                var useRelativeEnergyEfficiencyClass = _label.IsInRange((EnergyEfficiencyClass)o, _label.RelativeEfficiency.Min, _label.RelativeEfficiency.Max);

                if (!useAbsoluteHeatHazardClass && !useRelativeEnergyEfficiencyClass && (EnergyEfficiencyClass)o != EnergyEfficiencyClass.Unset)
                {
                    var crossPosition = (int)o;
                    var yPos = 100 + 15 * (crossPosition - 1);
                    AddCrossNode(yPos);
                }  
            }
        }

        private void AddCrossNode(int yPosition)
        {
            // The value ends with {{Cross}} again, so each call appends one cross and leaves room
            // for the next.
            SetText("Cross", string.Format("<path transform=\"matrix(0.3,0,0,0.29,7,{0})\" ", yPosition)
                               + "fill=\"none\" stroke=\"#97251E\" stroke-width=\"6\" d=\"M1.637,1.638l42.078,42.078 M43.715,1.638L1.637,43.716\" />"
                               + "{{Cross}}");
        }

        /// <summary>
        /// Word-wraps text into at most nine rows of charsPerRow characters and returns one tspan
        /// per non-empty row, 5 units apart. A word that does not fit the current row starts a new
        /// row, and a row longer than the limit is cut into pieces. Example: "abcd efgh" with 5
        /// characters per row becomes "abcd" at y 0 and "efgh" at y 5. Null text throws
        /// NullReferenceException at the split.
        /// </summary>
        private string GetSvgContent(string text, int charsPerRow)
        {
            const int maxLines = 9;

            int currentLine = 1;
            var maxCharPerLine = charsPerRow;

            var currentCharCount = 0;
            var lines = new string[maxLines];
            var words = text.Split(' ');
            var i = 0;
            // Each word adds its length plus one space, so the total passes text.Length right
            // after the last word and the loop ends.
            while (currentCharCount <= text.Length)
            {
                currentCharCount += words[i].Length + 1;
                // The count is compared with the cumulative limit for the current row; for five
                // characters per row that is 5, then 10.
                if (currentCharCount > maxCharPerLine*currentLine)
                {
                    currentLine++;
                }
                lines[currentLine - 1] += (words[i++] + " ");

                var rest = lines[currentLine - 1];

                while (rest.Length > maxCharPerLine)
                {
                    lines[currentLine - 1] = rest.Substring(0,maxCharPerLine) + " ";
                    rest = rest.Substring(maxCharPerLine, rest.Length - maxCharPerLine);
                    currentLine++;
                }
                lines[currentLine - 1] = rest;
            }

            var result = string.Empty;
            currentLine = 0;
            for (var li = 0; li < lines.Length; li++)
            {
                if (lines[li] == null)
                    continue;
                // Rows are trimmed and escaped. Skipped null rows leave no gaps because y uses its
                // own counter.
                result += string.Format("<tspan y=\"{0}\" x=\"0\">{1}</tspan>\r\n", 5*currentLine, SecurityElement.Escape(lines[li].Trim()));
                currentLine++;
            }

            return result;
        }

        private void SetProductNumber()
        {
            var result = GetSvgContent(_label.ProductNumber, 18);
            // The markup ends with </tspan> and a line break, so the split yields one more piece
            // than there are rows, and subtracting one gives the row count. Example: two rows give
            // a product name offset of 15 + 10 = 25.
            var resultLines = result.Split(new[] {"</tspan>"}, StringSplitOptions.RemoveEmptyEntries).Length-1;
            SetText("ProductNumber", result);
            SetText("ProductNameOffset", (15 + (resultLines*5)).ToString());
        }

        private void SetProductName()
        {
            string result = GetSvgContent(_label.ProductName, 22);
            SetText("ProductName", result);
            
        }

        private void SetRegulationNumber()
        {
            SetText("RegulationText", SecurityElement.Escape(_label.RegulationNumber));
        }

        private void SetEnergyEfficiencyClass(int numberOfLines)
        {
            if (_label.EnergyEfficiencyClass == EnergyEfficiencyClass.Unset)
            {
                SetText("BottomLine", string.Empty);
                SetText("SoldClass", string.Empty);
                SetText("SoldClassTransform", "matrix(1,0,0,1,113,237)");
                return;
            }

            // The sold class row uses at most three text lines. Example: two lines and an enum
            // value of 3 give height 231 and x padding 95 - 4 = 91.
            if (numberOfLines >= 4)
                numberOfLines = 3;

            float soldClassHeight = 221 + ((numberOfLines * 10) - 10);
            float soldClassPadding = 95;

            if (_label.EnergyEfficiencyClass != EnergyEfficiencyClass.Unset)
                soldClassPadding -= ((int)_label.EnergyEfficiencyClass - 1) * 2 ;

            SetText("SoldClassTransform", "matrix(0.75,0,0,0.75," + soldClassPadding + "," + soldClassHeight + ")");
            // The array is indexed by the enum's integer value, so value 1 prints A++ and value 7
            // prints E.
            SetText("SoldClass", new[] { "", "A++", "A+", "A", "B", "C", "D", "E" }[(int)_label.EnergyEfficiencyClass]);
        }

        private void SetManufacturerLogo()
        {
            // A null ManufacturerLogo throws here, so GenerateLabel returns null. A document
            // without an svg root leaves Logo empty and uses the default transform below.
            var logoNode = _label.ManufacturerLogo["svg"];
            if (logoNode != null)
            {
                var logo = logoNode.InnerXml;
                // Both height and width must be present, with any "px" removed, as invariant
                // numbers. A missing attribute makes the label null, and a non-numeric one throws
                // FormatException out of GenerateLabel.
                var logoHeight =
                    Convert.ToDouble(logoNode.Attributes["height"].Value.Replace("px", ""), CultureInfo.InvariantCulture);
                var logoWidth =
                    Convert.ToDouble(logoNode.Attributes["width"].Value.Replace("px", ""), CultureInfo.InvariantCulture);
                // The scale is the smaller of round(25/height, 2) and round(95/width, 2). For example,
                // height 100 and width 100 give 0.25.
                var tx = Math.Round(25f/logoHeight, 2);
                var ty = Math.Round(95f/logoWidth, 2);

                // Don't use to much space for logo.
                var transformX = Math.Min(tx, ty);

                SetText("Logo", logo);
                SetText("LogoTransform", string.Format("translate(6,6) scale({0},{0})",
                    transformX.ToString(CultureInfo.InvariantCulture)));
            }

            // This reaches the template only when no logo transform was written above.
            SetText("LogoTransform", "translate(6, 6) scale(0.75, 0.75)");
        }

        private void SetProductImage()
        {
            // The image is fitted into a 500-pixel square (square images keep their size) and
            // embedded as a base64 data URI. A null ProductImage throws NullReferenceException
            // inside GfxConverter, which gives a null label.
            var adjustedImage = GfxConverter.AdjustImage(_label.ProductImage, 500);
            SetText("ProductImage",
                "data:image/jpg;base64," + Convert.ToBase64String(adjustedImage));
        }

        private void SetBracketAndLedString(bool adjustXPosition)
        {
            var min = _label.AbsoluteEfficiency.Min;
            // numClasses is the range span, Max minus Min. Example: Min 2 to Max 4 gives 2, a
            // scale of 0.75, a top at y 115 and the LED letters at y 129.
            int numClasses = (int)_label.AbsoluteEfficiency.Max - (int)min;

            double tY = 0.23 + (0.26 * (numClasses));
            int by = 100 + (15 * ((int)min - 1));
            int lsY = by + 7 * numClasses;

            var tx = 70;
            var lsX = 85;

            // A single-class range draws no bracket and moves the letters left to the bracket's x
            // and 2 units up.
            if (numClasses == 0)
            {
                SetText("LedBracket", string.Empty);
                lsX = tx;
                lsY -= 2;
            }
            else
            {
                SetText("LedBracket", BracketString);
            }

            // In the combined layout the LED bracket moves 10 left while the bulb bracket moves 20
            // right, which keeps them apart.
            if (adjustXPosition && numClasses != 0)
            {
                tx -= 10;
                lsX -= 10;
            }

            SetText("LedBracketTransform", "matrix(1,0,0," + tY.ToString(CultureInfo.InvariantCulture) + "," + tx + "," + by + ")");
            SetText("LedBracketTextTransform", "translate(" + lsX + "," + lsY + ")");
            SetText("LedBracketText", "<text x=\"0\" y=\"0\" font-family=\"Calibri\" font-weight=\"bold\" font-size=\"15\" fill=\"black\" >L</text>" +
                "<text x=\"0\" y=\"13\" font-family=\"Calibri\" font-weight=\"bold\" font-size=\"15\" fill=\"black\" >E</text>" +
                "<text x=\"0\" y=\"26\" font-family=\"Calibri\" font-weight=\"bold\" font-size=\"15\" fill=\"black\" >D</text>");
        }

        public void SetBracketAndBulb(bool adjustXPosition)
        {
            var min = _label.RelativeEfficiency.Min;
            // Uses the same geometry as the LED bracket, but from RelativeEfficiency. Example: Min
            // 3 to Max 5 gives scale 0.75, a top at y 130 and the bulb at y 144.
            int numClasses = (int) _label.RelativeEfficiency.Max - (int) min; 

            double tY = 0.23 + (0.26 * (numClasses));
            int by = 100 + (15 * ((int)min - 1));
            int bP = by + 7 * numClasses;

            var tx = 70;
            var bX = 85;

            if (adjustXPosition)
            {
                tx += 20;
                bX += 20;
            }

            // A single class draws no bracket, and the bracket transform falls back to a fixed
            // matrix.
            if (numClasses == 0)
            {
                SetText("Bracket", string.Empty);
                SetText("BracketTransform", "matrix(1,0,0,1.77,70,100)");
            }
            else
            {
                SetText("Bracket", BracketString);
                SetText("BracketTransform", "matrix(1,0,0," + (tY.ToString(CultureInfo.InvariantCulture)) + "," + tx + "," + by + ")");
            }

            SetText("Bulb", "<path fill=\"#418EC6\" d=\"M17.357,13.293l-0.584-0.535c0.238-1.111-1.07-2.332-2.049-3.233l-0.342-0.316c-1.301-1.238-1.738-2.406-2.203-3.644c-0.459-1.223-0.934-2.487-2.283-3.749C8.752,0.749,7.27,0.135,5.83,0.135c-1.473,0-2.873,0.647-4.057,1.879C1.764,2.021,1.756,2.03,1.748,2.038l-0.07,0.077C1.664,2.128,1.643,2.153,1.643,2.153c-0.012,0.012-0.02,0.023-0.029,0.035C0.531,3.429,0.018,4.779,0.092,6.201C0.166,7.678,0.93,9.207,2.133,10.29c1.373,1.236,2.676,1.598,3.934,1.948c1.273,0.354,2.475,0.688,3.82,1.876l0.32,0.287c0.822,0.745,1.936,1.746,2.938,1.83c0.074,0.01,0.143,0.034,0.221,0.034c0.164,0,0.328-0.026,0.492-0.076l0.949,0.873c0.053,0.048,0.121,0.074,0.191,0.074c0.012,0,0.023-0.001,0.035-0.003c0.082-0.01,0.156-0.057,0.201-0.126l2.17-3.354C17.479,13.538,17.459,13.386,17.357,13.293zM10.346,13.594C8.881,12.3,7.545,11.929,6.252,11.57c-1.234-0.344-2.402-0.669-3.654-1.796C1.527,8.812,0.85,7.463,0.783,6.166C0.719,4.891,1.205,3.671,2.223,2.546C3.297,1.407,4.51,0.829,5.83,0.829c1.248,0,2.59,0.559,3.594,1.495c1.23,1.149,1.656,2.284,2.107,3.485c0.471,1.256,0.957,2.555,2.373,3.901l0.35,0.325c0.113,0.104,0.24,0.222,0.369,0.344l-3.545,3.868c-0.143-0.125-0.281-0.248-0.406-0.36L10.346,13.594z\"/>" +
                "<path fill=\"#418EC6\" d=\"M17.953,13.994c-0.115-0.077-0.271-0.043-0.346,0.072l-2.07,3.167c-0.076,0.115-0.045,0.271,0.072,0.346c0.041,0.028,0.09,0.041,0.137,0.041c0.08,0,0.16-0.04,0.209-0.113l2.07-3.167C18.102,14.224,18.068,14.069,17.953,13.994z\"/>" +
                "<path fill=\"#418EC6\" d=\"M18.568,14.558c-0.115-0.076-0.27-0.043-0.346,0.072l-2.07,3.168c-0.076,0.115-0.043,0.271,0.072,0.346c0.041,0.028,0.09,0.041,0.137,0.041c0.08,0,0.16-0.04,0.209-0.113l2.07-3.168C18.717,14.789,18.684,14.633,18.568,14.558z\"/>" +
                "<polygon fill=\"#418EC6\" points=\"18.992,15.426 16.982,18.291 18.281,18.167 19.191,17.177 \t\"/>");
            SetText("BulbTransform", "translate(" + bX + "," + bP + ")");
            SetText("BulbTransform", "translate(85,140)");
        }
    }
}
