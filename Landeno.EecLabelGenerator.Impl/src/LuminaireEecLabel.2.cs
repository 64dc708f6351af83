/*
 * Collects the data for a luminaire energy-efficiency label in public properties, checks it, and
 * turns a stored SVG template into rendered output. Setup, which Reset also calls, stores in
 * _labelBase a template whose DTD reference points at a local cache written by SvgHeaderManager.
 * Generate then validates, passes that template and this object to LuminaireEecGenerator, and
 * hands the resulting XML text to the current render option. Validate gathers every failed check
 * into one ArgumentException, and IsValid turns that exception into a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Landeno.EecLabelGenerator.Contract;
using Landeno.EecLabelGenerator.Impl.Resources;

namespace Landeno.EecLabelGenerator.Impl
{
    public class LuminaireEecLabel : ILuminaireEecLabel
    {
        /// <summary>
        /// Template XML produced by Setup; it stays null until Setup or Reset has run.
        /// </summary>
        private string _labelBase;
        private IRenderOption _renderOption;

        public LuminaireEecLabel()
        {
            // SvgRenderOption is used until SetRenderOption replaces it.
            _renderOption = new SvgRenderOption();
            RelativeEfficiency = new EnergyEfficiencyClassRange();
            AbsoluteEfficiency = new EnergyEfficiencyClassRange();
        }
        
        public byte[] Generate()
        {
            Validate();

            var gen = new LuminaireEecGenerator();
            var result =  gen.GenerateLabel(this._labelBase, this);
            // A null result from the generator yields null rather than rendered bytes; otherwise
            // the whole document's outer XML is rendered.
            return result != null ? _renderOption.Render(result.OuterXml) : null;
        }

        public void Validate()
        {
            IList<string> errorMsgList = new List<string>();
            if (ManufacturerLogo == null)
                errorMsgList.Add("ManufacturerLogo is null");
            if (string.IsNullOrWhiteSpace(ProductNumber))
                errorMsgList.Add("ProductNumber is null or WhiteSpace");
            if (string.IsNullOrWhiteSpace(ProductName))
                errorMsgList.Add("ProductName is null or WhiteSpace");
            if (ProductImage == null)
                errorMsgList.Add("ProductImage is null");
            if (string.IsNullOrWhiteSpace(RegulationNumber))
                errorMsgList.Add("RegulationNumber is null or WhiteSpace");

            // Fails only when neither range is usable, so one valid range is enough: an invalid
            // Relative range with a valid Absolute range passes.
            if ((RelativeEfficiency == null || !RelativeEfficiency.IsValid()) && (AbsoluteEfficiency == null || !AbsoluteEfficiency.IsValid()))
                errorMsgList.Add("Invalid ranges are defined");

            if (errorMsgList.Any())
            {
                // Messages are joined with newlines so the caller sees every problem at once;
                // Aggregate is reached only when at least one message exists.
                throw new ArgumentException(errorMsgList.Aggregate((a, b) => a + "\n" + b));
            }
        }

        /// <summary>
        /// Maps only ArgumentException to false; any other exception from Validate propagates.
        /// </summary>
        public bool IsValid()
        {
            try
            {
                this.Validate();
            }
            catch (ArgumentException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both bounds are inclusive and compared by the enum's underlying numeric order: a value
        /// equal to min or max returns true.
        /// </summary>
        public bool IsInRange(EnergyEfficiencyClass value, EnergyEfficiencyClass min, EnergyEfficiencyClass max)
        {
            if (value < min || value > max)
                return false;
            return true;
        }

        /// <summary>
        /// PrepareDirectoryStructure must run first because it sets the folder the following calls
        /// write to and build paths from.
        /// </summary>
        public void Setup()
        {
            var svgHandler = new SvgHeaderManager();
            svgHandler.PrepareDirectoryStructure();
            svgHandler.SaveHeaders();
            svgHandler.ExchangeHeader(global::Landeno.EecLabelGenerator.Impl.Resources.Resources.EecLabelBase);
            _labelBase = svgHandler.GetXml();
        }

        /// <summary>
        /// Reloads the template, then clears the fields; the ranges, which the constructor creates,
        /// are mutated in place.
        /// </summary>
        public void Reset()
        {
            Setup();
            
            ManufacturerLogo = null;
            ProductNumber = string.Empty;
            ProductName = string.Empty;
            EnergyEfficiencyClass = EnergyEfficiencyClass.A;
            ProductImage = null;          
            RegulationNumber = string.Empty;

            RelativeEfficiency.Max = EnergyEfficiencyClass.A;
            AbsoluteEfficiency.Max = EnergyEfficiencyClass.A;
            RelativeEfficiency.Min = EnergyEfficiencyClass.A;
            AbsoluteEfficiency.Min = EnergyEfficiencyClass.A;
        }

        /// <summary>
        /// Affects only later Generate calls.
        /// </summary>
        public void SetRenderOption(IRenderOption option)
        {
            _renderOption = option;
        }

        public XmlDocument ManufacturerLogo { get; set; }
        public string ProductNumber { get; set; }
        public string ProductName { get; set; }
        public EnergyEfficiencyClass EnergyEfficiencyClass { get; set; }
        public byte[] ProductImage { get; set; }
        public string RegulationNumber { get; set; }
        public EnergyEfficiencyClassRange RelativeEfficiency { get; set; }
        public EnergyEfficiencyClassRange AbsoluteEfficiency { get; set; }
        /// <summary>
        /// Neither Validate nor Reset reads or clears this property.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
