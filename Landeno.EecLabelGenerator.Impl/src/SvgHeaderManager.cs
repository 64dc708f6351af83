/*
 * Writes SVG 1.1 DTD and module files from embedded resources into a machine-wide cache folder,
 * then rewrites an SVG template so its DTD reference names the local copy.
 * PrepareDirectoryStructure must be called first, because SaveHeaders and ExchangeHeader build
 * their paths from the folder it sets. ExchangeHeader stores the rewritten text, which GetXml
 * returns as is and GetStream returns as UTF-8 bytes.
 */
using System.IO;
using System.Text;
using Landeno.EecLabelGenerator.Impl.Resources;

namespace Landeno.EecLabelGenerator.Impl
{
  public class SvgHeaderManager
  {
    /// <summary>
    /// Set only by PrepareDirectoryStructure; every other method that builds a path dereferences
    /// it.
    /// </summary>
    private DirectoryInfo _eecFolder;
    /// <summary>
    /// Rewritten template text; null until ExchangeHeader runs.
    /// </summary>
    private string _xml;


    /// <summary>
    /// The ProgramData setting (environment), else CommonApplicationData, is machine-wide, so every
    /// user and process shares one cache; Create does nothing if the folder already exists.
    /// </summary>
    public void PrepareDirectoryStructure()
    {
      var local = System.Environment.GetEnvironmentVariable("ProgramData") ?? System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
      string path = Path.Combine(local, "Example Vendor", "dtd");
      this._eecFolder = new DirectoryInfo(path);
      this._eecFolder.Create();
    }

    /// <summary>
    /// Writes six .dtd files and 49 .mod files. Files already present are skipped, so a later call
    /// writes only the missing ones.
    /// </summary>
    public void SaveHeaders()
    {
      this.SaveDtdFile("svg11");
      this.SaveDtdFile("svg11-basic");
      this.SaveDtdFile("svg11-basic-flat");
      this.SaveDtdFile("svg11-flat");
      this.SaveDtdFile("svg11-tiny");
      this.SaveDtdFile("svg11-tiny-flat");

      this.SaveModFile("svg11-attribs");
      this.SaveModFile("svg11-basic-attribs");
      this.SaveModFile("svg11-basic-model");
      this.SaveModFile("svg11-model");
      this.SaveModFile("svg11-tiny-attribs");
      this.SaveModFile("svg11-tiny-model");
      this.SaveModFile("svg-animation");
      this.SaveModFile("svg-animevents-attrib");
      this.SaveModFile("svg-basic-clip");
      this.SaveModFile("svg-basic-color");
      this.SaveModFile("svg-basic-filter");
      this.SaveModFile("svg-basic-font");
      this.SaveModFile("svg-basic-graphics-attrib");
      this.SaveModFile("svg-basic-paint-attrib");
      this.SaveModFile("svg-basic-structure");
      this.SaveModFile("svg-basic-text");
      this.SaveModFile("svg-clip");
      this.SaveModFile("svg-color");
      this.SaveModFile("svg-conditional");
      this.SaveModFile("svg-container-attrib");
      this.SaveModFile("svg-core-attrib");
      this.SaveModFile("svg-cursor");
      this.SaveModFile("svg-datatypes");
      this.SaveModFile("svg-docevents-attrib");
      this.SaveModFile("svg-extensibility");
      this.SaveModFile("svg-extresources-attrib");
      this.SaveModFile("svg-filter");
      this.SaveModFile("svg-font");
      this.SaveModFile("svg-framework");
      this.SaveModFile("svg-gradient");
      this.SaveModFile("svg-graphevents-attrib");
      this.SaveModFile("svg-graphics-attrib");
      this.SaveModFile("svg-hyperlink");
      this.SaveModFile("svg-image");
      this.SaveModFile("svg-marker");
      this.SaveModFile("svg-mask");
      this.SaveModFile("svg-opacity-attrib");
      this.SaveModFile("svg-paint-attrib");
      this.SaveModFile("svg-pattern");
      this.SaveModFile("svg-profile");
      this.SaveModFile("svg-qname");
      this.SaveModFile("svg-script");
      this.SaveModFile("svg-shape");
      this.SaveModFile("svg-structure");
      this.SaveModFile("svg-style");
      this.SaveModFile("svg-text");
      this.SaveModFile("svg-view");
      this.SaveModFile("svg-viewport-attrib");
      this.SaveModFile("svg-xlink-attrib");
    }

    private void SaveDtdFile(string filename)
    {
      string path = Path.Combine(this._eecFolder.FullName, filename + ".dtd");
      // An existing file is left untouched, which keeps repeated Setup calls cheap.
      if (File.Exists(path)) return;
      // Resource names use underscores where the file names use hyphens, so "svg11-basic" is
      // looked up as "svg11_basic". DTDs are fetched as string resources and written as text.
      var x = global::Landeno.EecLabelGenerator.Impl.Resources.Resources.ResourceManager.GetString(filename.Replace("-","_"));
      File.WriteAllText(path, x);
    }

    private void SaveModFile(string filename)
    {
      string path = Path.Combine(this._eecFolder.FullName, filename + ".mod");
      if (File.Exists(path)) return;
      // Module files are fetched as byte-array resources and written byte for byte.
      var x = global::Landeno.EecLabelGenerator.Impl.Resources.Resources.ResourceManager.GetObject(filename.Replace("-","_"));
      File.WriteAllBytes(path, (byte[])x );
    }

    public void ExchangeHeader(byte[] content)
    {
      // The bytes are decoded as UTF-8 before the string overload performs the replacement.
      ExchangeHeader(Encoding.UTF8.GetString(content));
    }

    public void ExchangeHeader(string content)
    {
      string svg11DtdPath = "http://www.w3.org/Graphics/SVG/1.1/DTD/svg11.dtd";
      string newPath = Path.Combine(this._eecFolder.FullName, "svg11.dtd");

      // Every occurrence of the public SVG 1.1 DTD address becomes the full path of the cached
      // svg11.dtd, so the DOCTYPE points to the local copy. Content that lacks the address passes
      // through unchanged.
      string newContent = content.Replace(svg11DtdPath, newPath);
      _xml = newContent;
    }

    public Stream GetStream()
    {
      // Each call returns a new stream over a fresh encoding of the stored text.
      return new MemoryStream(Encoding.UTF8.GetBytes(this._xml));
    }

    public string GetXml()
    {
      return _xml;
    }
  }
}
