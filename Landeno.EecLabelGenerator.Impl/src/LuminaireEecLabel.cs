/*
 * Holds the data for a luminaire energy label and turns it into rendered bytes. Setup, which Reset
 * also calls, runs the SvgHeaderManager steps and stores the resulting XML as the label base.
 * Generate validates, fills that base through LuminaireEecGenerator and passes the markup to the
 * render option, which is an SvgRenderOption unless SetRenderOption replaced it. The generator
 * also uses IsInRange to decide which class rows get a cross.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Impl
{
    public class LuminaireEecLabel : ILuminaireEecLabel
    {
        #region Constructors

        public LuminaireEecLabel()
        {
            _renderOption = new SvgRenderOption();
        }

        #endregion

        #region ILuminaireEecLabel Members

        /// <summary>
        /// Manufacter logo as an SVG XmlDocument.
        /// </summary>
        public System.Xml.XmlDocument ManufacturerLogo { get; set; }
        public byte[] ProductImage { get; set; }
        public string ProductNumber { get; set; }
        public string ProductName { get; set; }
        public EnergyEfficiencyClass EnergyEfficiencyClass { get; set; }
        public string RegulationNumber { get; set; }
        public EecRange AbsoluteEfficiency { get; set; }
        public EecRange RelativeEfficiency { get; set; }
        public EecTranslations Translations { get; set; }

        /// <summary>
        /// Rebuilds the label base, then gives the ranges and translations fresh default objects
        /// rather than null.
        /// </summary>
        public void Reset()
        {
            Setup();
            ManufacturerLogo = null;
            ProductImage = null;
            EnergyEfficiencyClass = EnergyEfficiencyClass.Unset;
            ProductNumber = string.Empty;
            ProductName = string.Empty;
            RegulationNumber = string.Empty;
            AbsoluteEfficiency = new EecRange();
            RelativeEfficiency = new EecRange();
            Translations = new EecTranslations();
        }

        public void SetRenderOption(IRenderOption option)
        {
            _renderOption = option;
        }

        public byte[] Generate()
        {
            // Validate throws ArgumentException for rule violations. A null document, caused by
            // any NullReferenceException during filling, becomes a null result.
            Validate();
            var generator = new LuminaireEecGenerator();
            var xDocument = generator.GenerateLabel(_labelBase, this);
            if (xDocument != null)
                return _renderOption.Render(xDocument.OuterXml);
            return null;
        }
        #endregion

        #region Private methods

        public void Setup()
        {
            var headerManager = new SvgHeaderManager();
            headerManager.PrepareDirectoryStructure();
            headerManager.SaveHeaders();
            headerManager.ExchangeHeader(Resources.Resources.LuminaireEecLabelBase);
            _labelBase = headerManager.GetXml();
        }

        #endregion

        #region Private fields

        private string _labelBase;

        
        private IRenderOption _renderOption;
        #endregion



        #region ILuminaireEecLabel Members

        public bool IsInRange(EnergyEfficiencyClass eec, EnergyEfficiencyClass classX, EnergyEfficiencyClass classY)
        {
            // Inclusive at both ends: a value of 3 is in range 2 to 4 and in range 3 to 3. Nothing
            // is in range when classX is greater than classY.
            return eec >= classX && eec <= classY;
        }

        public void Validate()
        {


            IList<string> errors = new List<string>();
            // Each check adds its message when it returns true, and all messages are joined with
            // newlines into one ArgumentException.
            if (this.Validate(EnergyEfficiencyClass, RegulationNumber))
            {
                errors.Add("Class ['EnergyEfficiencyClass'] must only be set with ['RegulationNumber']");
            }

            if (this.ValidateRanges())
            {
                errors.Add("Class ['AbsoluteHeatHazardClass'] must only be supplied once with ['RelativeEnergyEfficiencyClass']");
            }

            if (errors.Any())
            {
                throw new ArgumentException(errors.Aggregate((a, b) => string.Format("{0}\n{1}", a, b)));
            }

        }

        public bool IsValid()
        {
            // Only the ArgumentException from Validate is reported as false; any other exception
            // still propagates.
            try
            {
                Validate();
            }
            catch (ArgumentException)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
