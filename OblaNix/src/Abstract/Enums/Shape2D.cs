namespace OblaNix.Abstract.Enums
{
    /// <summary>
    /// An enumeration representing 2D shapes. Only rectangle is supported
    /// </summary>
    public enum Shape2D
    {
        /// <summary>
        /// The value is undefined
        /// </summary>
        Undefined = 0,
        
        /// <summary>
        /// A Rectangle
        /// </summary>
        Rectangle = 1,
        
        /// <summary>
        /// A circle
        /// </summary>
        Circle = 2
    }
}
