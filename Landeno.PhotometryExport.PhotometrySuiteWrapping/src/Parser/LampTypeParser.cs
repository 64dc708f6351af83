/*
 * Classifies a lamp type string by testing it against each LampTypeParsings group in turn. It
 * returns the first group that contains the string. Each helper compares exactly against one
 * array, so matching is case-sensitive and does no trimming or partial matching. SetEquipment in
 * PhotometrySuiteWrapper calls it once per equipment, passing the LampType's ToString text.
 */
using System;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Constants;
using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Parser
{
    public class LampTypeParser : ILampTypeParser
    {
        public ElxLampType Parse(string parsingModelLampType)
        {
            // The groups are disjoint, so the order of these checks does not change the result.
            // Special is tested first and wins for "LED", "OLED" and "Other".
            if (IsSpecial(parsingModelLampType))
            {
                return ElxLampType.Special;
            }

            if (IsCompactFluorescent(parsingModelLampType))
            {
                return ElxLampType.CompactFluorescent;
            }

            if (IsFluorescent(parsingModelLampType))
            {
                return ElxLampType.Fluorescent;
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

            // Unknown, empty or null text matches no array. It falls through to the enum's default
            // value rather than throwing, so an unrecognised lamp type is silently given that
            // value.
            return default(ElxLampType);
        }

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
}
