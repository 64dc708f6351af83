/*
 * Two COM-visible enumerations start at -1 for an unset value and then count up from 0 in
 * declaration order, so EC_NORMAL is 2 and LAMP_MERCURY is 4; inserting a member renumbers every
 * member after it.
 */
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    public enum EnvironmentConditions {
        EC_UNDEF = -1,
        EC_VERY_CLEAN,
        EC_CLEAN,
        EC_NORMAL,
        EC_DIRTY
    }

    [ComVisible(true)]
    public enum MaintenanceLampType {
        LAMP_UNDEF = -1,
        LAMP_MANUF_DATA,
        LAMP_INCANDESCENT_GLS,
        LAMP_FLUORESCENT_TRI_PHOSPHOR,
        LAMP_FLUORESCENT_HALOPHOSPHATE,
        LAMP_MERCURY,
        LAMP_METAL_HALIDE,
        LAMP_HIGH_PRESSURE_SODIUM,
        LAMP_TYPE_USERDEFINED
    }
}
