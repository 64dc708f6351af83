namespace OblaNix.Abstract.Enums
{
    /// <summary>
    /// This enum contains all potential types of textures
    /// </summary>
    public enum TextureParamType
    {
        /// <summary>
        /// A texture containing a material
        /// </summary>
        TextureParamMaterial = 1,

        /// <summary>
        /// A texture containing a spectrum
        /// </summary>
        TextureParamSpectrum = 2
    }
}
