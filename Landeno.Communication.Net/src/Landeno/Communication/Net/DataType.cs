/*
 * Names the value kinds the library handles, each scalar kind followed by its array kind, with
 * None first so the default zero value means no type.
 */
#region Using Directives

#endregion

namespace Landeno.Communication.Net
{
    #region DataType Enumeration

    /// <summary>
    /// Supported data types.
    /// </summary>
    public enum DataType
    {
        None,
        Boolean,
        BooleanArray,
        Byte,
        ByteArray,
        Int32,
        Int32Array,
        UInt32,
        UInt32Array,
        Long,
        LongArray,
        ULong,
        ULongArray,
        Float,
        FloatArray,
        Double,
        DoubleArray,
        String,
        StringArray
    }
    #endregion
}
