/*
 * Classifies a lamp type name into an ElxLampType. It tests the name against the lists in
 * LampTypeParsings one category at a time and returns the first category whose list holds the
 * exact string. Each private Is* helper wraps one list lookup, and Parse fixes the order in which
 * they are tried.
 */
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Constants;
using Landeno.PhotometrySuite.Core.BaseFormat;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Parser;

public class LampTypeParser : ILampTypeParser
{
    /// <summary>
    /// Special is tried first, so LED, OLED and Other become ElxLampType.Other. No two lists share
    /// an entry, so the order of the remaining checks does not change the result. A name found in
    /// no list falls through to Unknown; this includes null or differently cased text such as
    /// "led".
    /// </summary>
    public ElxLampType Parse(string parsingModelLampType)
    {
        if (IsSpecial(parsingModelLampType))
        {
            return ElxLampType.Other;
        }
        
        if (IsCompactFluorescent(parsingModelLampType))
        {
            return ElxLampType.CompactFluorescent;
        }
        
        if (IsFluorescent(parsingModelLampType))
        {
            return ElxLampType.TubularFluorescent;
        }
        
        if (IsHighPressureMercury(parsingModelLampType))
        {
            return ElxLampType.HighPressureMercury;
        }
        
        if (IsHighPressureSodium(parsingModelLampType))
        {
            return ElxLampType.HighPressureSodium;
        }
        
        if (IsIncandescent(parsingModelLampType))
        {
            return ElxLampType.Incandescent;
        }
        
        if (IsLowPressureSodium(parsingModelLampType))
        {
            return ElxLampType.LowPressureSodium;
        }
        
        if (IsMetalHalide(parsingModelLampType))
        {
            return ElxLampType.MetalHalide;
        }
        
        if (IsTungstenHalogen(parsingModelLampType))
        {
            return ElxLampType.TungstenHalogen;
        }

        return ElxLampType.Unknown;
    }

    /// <summary>
    /// Each helper is an exact, case-sensitive equality check against one array. For example,
    /// "Fluorescent lamp tube-shaped T 16 " with a trailing space would not match.
    /// </summary>
    private bool IsCompactFluorescent(string parsingModelLampType)
    {
        return LampTypeParsings.CompactFluorescent.Contains(parsingModelLampType);
    }
    
    private bool IsFluorescent(string parsingModelLampType)
    {
        return LampTypeParsings.Fluorescent.Contains(parsingModelLampType);
    }
    
    private bool IsHighPressureMercury(string parsingModelLampType)
    {
        return LampTypeParsings.HighPressureMercury.Contains(parsingModelLampType);
    }
    
    private bool IsHighPressureSodium(string parsingModelLampType)
    {
        return LampTypeParsings.HighPressureSodium.Contains(parsingModelLampType);
    }
    
    private bool IsIncandescent(string parsingModelLampType)
    {
        return LampTypeParsings.Incandescent.Contains(parsingModelLampType);
    }
    
    private bool IsLowPressureSodium(string parsingModelLampType)
    {
        return LampTypeParsings.LowPressureSodium.Contains(parsingModelLampType);
    }
    
    private bool IsMetalHalide(string parsingModelLampType)
    {
        return LampTypeParsings.MetalHalide.Contains(parsingModelLampType);
    }
    
    private bool IsSpecial(string parsingModelLampType)
    {
        return LampTypeParsings.Special.Contains(parsingModelLampType);
    }
    
    private bool IsTungstenHalogen(string parsingModelLampType)
    {
        return LampTypeParsings.TungstenHalogen.Contains(parsingModelLampType);
    }
}
