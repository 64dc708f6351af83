/*
 * Holds the lamp type texts that LampTypeParser recognises, grouped into one array per ElxLampType
 * member. A lamp type string must equal one of these entries exactly, including case, to be
 * recognised. For example, "Halogen high voltage lamp with reflector" with a capital H matches
 * nothing. No text appears in more than one array, so each recognised string maps to exactly one
 * group.
 */
namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Constants
{
    public static class LampTypeParsings
    {
        public static readonly string[] CompactFluorescent = new string[]
        {
            "Compact fluorescent lamps"
        };

        public static readonly string[] Fluorescent = new string[]
        {
            "Fluorescent lamp tube-shaped T 7",
            "Fluorescent lamp tube-shaped T 16",
            "Fluorescent lamp tube-shaped T 26",
            "Fluorescent lamp tube-shaped T 38",
            "Fluorescent lamp ring-shaped"
        };

        public static readonly string[] HighPressureMercury = new string[]
        {
            "High pressure mercury vapour lamp"
        };

        public static readonly string[] HighPressureSodium = new string[]
        {
            "High pressure sodium vapour lamp"
        };

        public static readonly string[] Incandescent = new string[]
        {
            "Incandescent lamp",
            "halogen high voltage lamp with reflector",
            "halogen low voltage lamp with reflector"
        };

        public static readonly string[] LowPressureSodium = new string[]
        {
            "Low pressure sodium vapour lamp"
        };

        public static readonly string[] MetalHalide = new string[]
        {
            "Metal halide lamp",
            "metal halide lamp with reflector"
        };

        /// <summary>
        /// LampTypeParser checks this group first. "LED", "OLED" and "Other" all resolve to
        /// ElxLampType.Special.
        /// </summary>
        public static readonly string[] Special = new string[]
        {
            "LED",
            "OLED",
            "Other"
        };

        public static readonly string[] TungstenHalogen = new string[]
        {
            "High voltage tungsten halogen lamp",
            "Low voltage tungsten halogen lamp"
        };
    }
}
