/*
 * Holds the lamp type names, grouped by category, that LampTypeParser compares against. A name
 * matches only if it equals an entry exactly, including case and spacing.
 */
namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Constants;

public static class LampTypeParsings
{
  public static readonly string[] CompactFluorescent = [
   "Compact fluorescent lamps",
  ];

  public static readonly string[] Fluorescent = [
    "Fluorescent lamp tube-shaped T 7",
    "Fluorescent lamp tube-shaped T 16",
    "Fluorescent lamp tube-shaped T 26",
    "Fluorescent lamp tube-shaped T 38",
    "Fluorescent lamp ring-shaped"
  ];
  
  public static readonly string[] HighPressureMercury = [
    "High pressure mercury vapour lamp"
  ];
  
  public static readonly string[] HighPressureSodium = [
    "High pressure sodium vapour lamp"
  ];
  
  public static readonly string[] Incandescent = [
    "Incandescent lamp",
    "halogen high voltage lamp with reflector",
    "halogen low voltage lamp with reflector"
  ];
  
  public static readonly string[] LowPressureSodium = [
    "Low pressure sodium vapour lamp"
  ];
  
  public static readonly string[] MetalHalide = [
    "Metal halide lamp",
    "metal halide lamp with reflector"
  ];
  
  /// <summary>
  /// LampTypeParser checks these names before every other group, so they map to ElxLampType.Other.
  /// </summary>
  public static readonly string[] Special = [
    
    "LED",
    "OLED",
    "Other"
  ];
  
  public static readonly string[] TungstenHalogen = [
   "High voltage tungsten halogen lamp",
   "Low voltage tungsten halogen lamp" 
  ];
}
