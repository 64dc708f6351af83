/*
 * Maps file content bytes plus an integer size to another byte array.
 */
namespace Landeno.Fennorix.Catalogue.Services.Diagram
{
    public interface IPhotometryService
    {
        byte[] AsRenderedGraphic(byte[] fileContent, int size);
    }
}
