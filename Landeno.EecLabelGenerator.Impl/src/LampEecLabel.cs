/*
 * Holds the data for a lamp energy label and turns it into rendered bytes. Setup, which Reset also
 * calls, runs the SvgHeaderManager steps and keeps the resulting XML as the label base. Generate
 * then validates, fills the base through LampEecGenerator and passes the markup to the current
 * render option, which is an SvgRenderOption unless SetRenderOption replaced it. If neither Setup
 * nor Reset has run, the base stays null, the generator fails on its first placeholder and
 * Generate returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Impl
{
    public class LampEecLabel : ILampEecLabel
    {
        #region Constructors

        public LampEecLabel()
        {
            _renderOption = new SvgRenderOption();
        }

        #endregion

        #region ILampEecLabel Members

        public XmlDocument ManufacturerLogo { get; set; }
        public string ManufacturerName { get; set; }
        public string ProductNumber { get; set; }
        public string ProductName { get; set; }
        public EnergyEfficiencyClass EnergyEfficiencyClass { get; set; }
        public double WeightedEnergyConsumption { get; set; }


        /// <summary>
        /// Rebuilds the label base first, then returns the data to an unset state that Validate
        /// rejects until consumption and class are set again.
        /// </summary>
        public void Reset()
        {
            Setup();
            ManufacturerLogo = null;
            ProductName = string.Empty;
            ProductNumber = string.Empty;
            EnergyEfficiencyClass = EnergyEfficiencyClass.Unset;
            WeightedEnergyConsumption = 0d;
        }

        public void SetRenderOption(IRenderOption option)
        {
            _renderOption = option;
        }

        public byte[] Generate()
        {
            // Validate throws ArgumentException before any generation work starts. A null document
            // from the generator becomes a null result.
            Validate();
            var generator = new LampEecGenerator();
            var xmlDocument = generator.GenerateLabel(_labelBase, this);
            if (xmlDocument != null)
                return _renderOption.Render(xmlDocument.OuterXml);
            return null;
        }

        #endregion

        #region Private methods

        public void Setup()
        {
            var headerManager = new SvgHeaderManager();
            headerManager.PrepareDirectoryStructure();
            headerManager.SaveHeaders();
            headerManager.ExchangeHeader(Resources.Resources.LampEecLabelBase);
            _labelBase = headerManager.GetXml();
        }

        #endregion

        #region Private fields

        private string _labelBase;
        private IRenderOption _renderOption;

        #endregion

        #region ILampEecLabel Members


        public void Validate()
        {
            IList<string> errors = new List<string>();
            // Values up to and including 0.5 count as not set, so 0.5 fails and 0.51 passes.
            if (WeightedEnergyConsumption <= 0.5)
            {
                errors.Add("WeightedEnergyConsumption has to be set");
            }
            if (EnergyEfficiencyClass == EnergyEfficiencyClass.Unset)
            {
                errors.Add("EnergyEfficiencyClass has to be set");
            }

            if (errors.Any())
            {
                // All messages are joined with newlines, so a label missing both values reports
                // two lines in one exception.
                throw new ArgumentException(errors.Aggregate((a,b) => string.Format("{0}\n{1}", a, b)));
            }
        }

        public bool IsValid()
        {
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
