using System;
using System.Runtime.InteropServices;

namespace Landeno.Communication.Net;

/// <summary>
/// Marshals string[], byte[] and double[] as one-dimensional SAFEARRAYs of the VARTYPE the cookie
/// names (VT_BSTR, VT_UI1, VT_R8), as the native library takes and gives them. Mono marshals no
/// SAFEARRAY of these types itself, so the imports use this marshaler. The arrays are made and
/// destroyed through OLE Automation, the strings are BSTRs.
/// </summary>
internal sealed class SafeArrayMarshaler : ICustomMarshaler
{
    [DllImport("oleaut32.dll")]
    private static extern nint SafeArrayCreateVector(ushort type, int lowerBound, uint count);

    [DllImport("oleaut32.dll")]
    private static extern int SafeArrayDestroy(nint array);

    /// <summary>
    /// SAFEARRAY: cDims and fFeatures (2 bytes each), cbElements and cLocks (4 each), pvData, then
    /// the bound: cElements, lLbound.
    /// </summary>
    private static readonly int DataOffset = IntPtr.Size == 8 ? 16 : 12;
    private static readonly int CountOffset = DataOffset + IntPtr.Size;

    private readonly VarEnum _type;

    private SafeArrayMarshaler(VarEnum type)
    {
        _type = type;
    }

    public static ICustomMarshaler GetInstance(string cookie)
    {
        return new SafeArrayMarshaler((VarEnum)Enum.Parse(typeof(VarEnum), cookie));
    }

    public nint MarshalManagedToNative(object managedObj) => Create(_type, (Array)managedObj);

    public object MarshalNativeToManaged(nint pNativeData) => Read(_type, pNativeData);

    public void CleanUpNativeData(nint pNativeData)
    {
        if (pNativeData != IntPtr.Zero) SafeArrayDestroy(pNativeData);
    }

    public void CleanUpManagedData(object managedObj)
    {
    }

    public int GetNativeDataSize() => -1;

    internal static nint Create(VarEnum type, Array items)
    {
        if (items == null) return IntPtr.Zero;
        var array = SafeArrayCreateVector((ushort)type, 0, (uint)items.Length);
        var data = Marshal.ReadIntPtr(array, DataOffset);
        switch (items)
        {
            case string[] strings:
                for (var i = 0; i < strings.Length; i++) Marshal.WriteIntPtr(data, i * IntPtr.Size, Marshal.StringToBSTR(strings[i]));
                break;
            case byte[] bytes:
                Marshal.Copy(bytes, 0, data, bytes.Length);
                break;
            case double[] doubles:
                Marshal.Copy(doubles, 0, data, doubles.Length);
                break;
        }
        return array;
    }

    internal static Array Read(VarEnum type, nint array)
    {
        if (array == IntPtr.Zero) return null;
        var data = Marshal.ReadIntPtr(array, DataOffset);
        var count = Marshal.ReadInt32(array, CountOffset);
        switch (type)
        {
            case VarEnum.VT_BSTR:
                var strings = new string[count];
                for (var i = 0; i < count; i++)
                {
                    // A null BSTR is the empty string.
                    var bstr = Marshal.ReadIntPtr(data, i * IntPtr.Size);
                    strings[i] = bstr == IntPtr.Zero ? string.Empty : Marshal.PtrToStringBSTR(bstr);
                }
                return strings;
            case VarEnum.VT_UI1:
                var bytes = new byte[count];
                Marshal.Copy(data, bytes, 0, count);
                return bytes;
            case VarEnum.VT_R8:
                var doubles = new double[count];
                Marshal.Copy(data, doubles, 0, count);
                return doubles;
            default:
                throw new NotSupportedException(type.ToString());
        }
    }
}
