/*
 * Exports an energy efficiency label for one article to a file in the chosen folder. The
 * constructor sets PDF as the default format and the desktop as the target folder, and
 * SelectDirectory lets the user change that folder. SaveLabel builds the label from the article's
 * data through GetLuminaireEecLabelObject, picks a renderer from the format flags, writes the
 * bytes and then closes the window. StringToClass turns the article's class strings into enum
 * values for the label.
 */
using System;
using System.IO;
using System.Xml;
using Caliburn.Micro;
using Landeno.EecLabelGenerator.Contract;
using Landeno.EecLabelGenerator.Impl;
using Landeno.EecLabelGenerator.Impl.Pdf;
using Landeno.EecLabelGenerator.Impl.Png;
using Landeno.EecLabelGenerator.Localisation;
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Services;
using Landeno.Fennorix.Catalogue.Services.Notify;
using Landeno.PlugInComponents.Model;
using Structure;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public class EnergyLabelExportViewModel : Screen
    {
        private readonly INotificationFactory _notificationFactory;
        private IDatabaseAccessService       _databaseAccess;

        /// <summary>
        /// Must be set before SaveLabel runs, because its name, number, picture and label class
        /// strings feed the label and the file name.
        /// </summary>
        public Article Article       { get;       set; }
        public Boolean ExportAsPng    { get;       set; }
        public Boolean ExportAsSvg    { get;       set; }
        public Boolean ExportAsPdf    { get;       set; }
        public String  ExportPath
        {
            get => _exportPath;
            // The setter raises ExportPath so the view shows folders picked through
            // SelectDirectory.
            set
            {
                _exportPath = value;
                NotifyOfPropertyChange(@"ExportPath");
            }
        }

        private string _exportPath;

        public EnergyLabelExportViewModel(IDatabaseAccessService databaseAccess, INotificationFactory notificationFactory)
        {
            DisplayName = Configuration.ManufacturerName;
            ExportAsPdf = true;
            ExportPath  = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            _notificationFactory = notificationFactory;
            _databaseAccess      = databaseAccess;
        }

        public void SelectDirectory()
        {
            // The folder dialog starts at the current path, and ExportPath changes only when the
            // Ok callback runs.
            _notificationFactory.
                Folder(ExportPath).
                Ok(f => ExportPath = f);
        }

        public void SaveLabel()
        {
            // This call runs outside the try block, so an exception while building the label, such
            // as during the picture lookup, is not turned into a warning and leaves the window
            // open.
            var eecLabel = GetLuminaireEecLabelObject(Article);

            var format = String.Empty;

            // The flags are checked in the order PDF, PNG, SVG, so the first one set wins. If none
            // is set, no render option is set and format stays empty.
            if (ExportAsPdf)
            {
                format = @"pdf";
                eecLabel.SetRenderOption(new PdfRenderOption());
            }
            else if (ExportAsPng)
            {
                eecLabel.SetRenderOption(new PngRenderOption()
                {
                    Height = 4380,
                    Width = 2120
                });

                format = @"png";
            }
            else if (ExportAsSvg)
            {
                eecLabel.SetRenderOption(new SvgRenderOption());
                format = @"svg";
            }

            try
            {
                byte[] labelBytes = eecLabel.Generate();
            
                // For number 123 and name Spot, the raw name is INGE_123_Spot.pdf before
                // Helper.CreateProperFileName adjusts it.
                var fileName = Helper.CreateProperFileName(@"INGE_" + Article.Number + @"_" + Article.Name + @"." + format);

                File.WriteAllBytes(Path.Combine(ExportPath, fileName), labelBytes); 
            }
            catch (Exception ex)
            {
                _notificationFactory.Warn(ex.Message, @"Could not generate the label");
            }
            finally
            {
                // The window closes whether the export worked or failed.
                CloseWindow();
            }
        }

        internal ILuminaireEecLabel GetLuminaireEecLabelObject(Article article)
        {
            var luminaireEecLabel = new LuminaireEecLabel();

            var localisationFactory = new LocalisationFactory();

            // Setup runs before any property is assigned.
            luminaireEecLabel.Setup();
            luminaireEecLabel.Translations               = localisationFactory.GetById(2057);
            luminaireEecLabel.RegulationNumber           = "874/2012";
            luminaireEecLabel.AbsoluteEfficiency         = new EnergyEfficiencyClassRange();
            luminaireEecLabel.ProductName                =  article.Name;
            luminaireEecLabel.ProductNumber              =  article.Number;
            luminaireEecLabel.ProductImage               =  _databaseAccess.Dba.GetFile(article.Picture, true).BinaryContent;
            luminaireEecLabel.ManufacturerLogo           =  new XmlDocument();
            // The absolute range is set to A++ through A only when the LED class string is not
            // blank. Otherwise it keeps the values of a new EnergyEfficiencyClassRange.
            if (!String.IsNullOrWhiteSpace(article.EnergyLabelLedClass))
            {
                luminaireEecLabel.AbsoluteEfficiency.Min = EnergyEfficiencyClass.App;
                luminaireEecLabel.AbsoluteEfficiency.Max = EnergyEfficiencyClass.A;
            }

            luminaireEecLabel.RelativeEfficiency = new EnergyEfficiencyClassRange
                                                    {
                                                     Min = StringToClass(article.EnergyLabelBulbMin),
                                                     Max = StringToClass(article.EnergyLabelBulbMax)
                                                    };

            luminaireEecLabel.EnergyEfficiencyClass      =  StringToClass(article.EnergyLabelSoldWithBulb);

            return luminaireEecLabel;
        }

        public void CloseWindow()
        {
            TryClose();
        }

        /// <summary>
        /// The match is exact and case-sensitive, so "a+", " A" or null all give Unknown.
        /// </summary>
        private EnergyEfficiencyClass StringToClass(string energyClass)
        {
            switch (energyClass)
            {
                case "A++":
                    return EnergyEfficiencyClass.App;
                case "A+":
                    return EnergyEfficiencyClass.Ap;
                case "A":
                    return EnergyEfficiencyClass.A;
                case "B":
                    return EnergyEfficiencyClass.B;
                case "C":
                    return EnergyEfficiencyClass.C;
                case "D":
                    return EnergyEfficiencyClass.D;
                case "E":
                    return EnergyEfficiencyClass.E;
                default:
                    return EnergyEfficiencyClass.Unknown;
            }
        }
    }
}
