/*
 * Adds an Ok overload whose callback gets a string, a PhotometryType and a bool, beside the
 * inherited parameterless Ok and Cancel.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    public interface IPhotometryBrowser: ICanSayOk<IPhotometryBrowser>, ICanBeCanceled<IPhotometryBrowser>
    {
        IPhotometryBrowser Ok(Action<string, PhotometryExport.PhotometryType, bool> callback);
    }
}
