namespace OblaNix.Abstract.Enums
{
    /// <summary>
    /// The possible types of geometry files
    /// </summary>
    public enum GeometricFileType
    {
        /// <summary>
        /// The type is unknown
        /// </summary>
        Undefined = -1,
        
        /// <summary>
        /// The format for file with unkonwn format
        /// </summary>
        None,

        /// <summary>
        /// A sat file
        /// </summary>
        Sat,

        /// <summary>
        /// A 3D-Studio file
        /// </summary>
        _3Ds,

        /// <summary>
        /// A Huddle file
        /// </summary>
        Huddle
    }
}
