/*
 * Turns a bound file id into a rendered polar light-distribution graphic. It resolves the database
 * service from the shared container, loads the file inside a connection scope, and passes the
 * file's binary content to the curve service with a height limit. The converter parameter can set
 * that height limit.
 */
using System;
using System.Windows.Data;
using Landeno.Fennorix.Catalogue.Modules;
using Landeno.Fennorix.Catalogue.Services;
using Landeno.Fennorix.Catalogue.Services.Diagram;
using Ninject;
using Structure;


namespace Landeno.Fennorix.Catalogue.Converter
{
    public class FileNodeToPolarCurveConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            var maxHeight = 200;
            // A parameter overrides the default height of 200. If its text is not an integer,
            // int.TryParse sets maxHeight to 0.
            if (parameter != null) {
                int.TryParse(parameter.ToString(), out maxHeight);
            }
            var service = Kernel.GetInstance().Get<IDatabaseAccessService>();
            // The scope covers both the file lookup and the rendering, so the connection stays
            // open until the graphic is returned.
            using (new DbaConnectionScope(service.Dba)) {
                var intValue = System.Convert.ToInt32(value);
                var photometryFile = service.Dba.GetFile(intValue, true, false);

                IPhotometryService photometryData = new PolarLightDistCurveService();
                return photometryData.AsRenderedGraphic(photometryFile.BinaryContent, maxHeight);
            }
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture
        ) {
            throw new System.NotImplementedException();
        }
    }
}
