namespace Landeno.EecLabelGenerator.Impl.Pdf.Properties {
    /// <summary>
    ///   A strongly-typed resource class for the sheet template and the licence key of the PDF label.
    ///   The licence key is not part of this tree, so LicenseKey reads null.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Landeno.EecLabelGenerator.Impl.Pdf.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string LicenseKey {
            get {
                return ResourceManager.GetString("LicenseKey", resourceCulture);
            }
        }
        
        internal static byte[] LuminaireEecLabelSheetStyle {
            get {
                object obj = ResourceManager.GetObject("LuminaireEecLabelSheetStyle", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
