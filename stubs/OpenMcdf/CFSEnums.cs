// Stands in for the OpenMcdf 2.x enums CFSVersion, CFSConfiguration and CFSUpdateMode (only 3.3.0 is served).
using System;

namespace OpenMcdf
{
    public enum CFSVersion
    {
        Ver_3 = 3,
        Ver_4 = 4
    }

    [Flags]
    public enum CFSConfiguration
    {
        Default = 1,
        LeaveOpen = 16,
        SectorRecycle = 2,
        EraseFreeSectors = 4,
        NoValidationException = 8
    }

    public enum CFSUpdateMode
    {
        ReadOnly,
        Update
    }
}
