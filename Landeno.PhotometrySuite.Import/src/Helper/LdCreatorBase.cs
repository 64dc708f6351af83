/*
 * Parses string arrays of vertical angles, horizontal angles and intensity values into double
 * lists during construction, and records whether every token parsed. Derived creators then read
 * these lists, the ValuesPerHalfPlane count and the Ld target to build half planes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Import.Parser;

namespace Landeno.PhotometrySuite.Import.Helper;

internal class LdCreatorBase
{
    protected LdCreatorBase(ref int lineIterator, int valuesPerHalfPlane, string[] vAngles, string[] hAngles, string[] values, bool readAsAbsValues, ILightDistributionImportExport ld)
    {
        Ld = ld;
        LineIterator = lineIterator;
        ValuesPerHalfPlane = valuesPerHalfPlane;
        VerticalAngles = new List<double>(vAngles.Length);
        HorizontalAngles = new List<double>(hAngles.Length);
        Values = new List<double>(values.Length);
        // Parsing stops at the first bad token, so on false the lists may hold only a prefix of
        // the input.
        CastToDoublesWasSuccessful = TryCastToDoubles(vAngles, hAngles, values, readAsAbsValues);
    }

    protected int LineIterator { get; }

    protected ILightDistributionImportExport Ld { get; }

    public int ValuesPerHalfPlane { get; protected set; }

    public List<double> Values { get; protected set; }

    public List<double> VerticalAngles { get; protected set; }

    public List<double> HorizontalAngles { get; protected set; }

    public bool CastToDoublesWasSuccessful { get; }

    private bool TryCastToDoubles(string[] angles, string[] planes, string[] values, bool readAsAbsValues)
    {
        foreach (var str in angles.Select(str => str.Trim(ImportConstants.TinyTrimCharacter)))
        {
            if (Parser.Parser.TryParseDouble(str, out var number, readAsAbsValues))
            {
                VerticalAngles.Add(number);
            }
            else
            {
                return false;
            }
        }

        // Replaces the constructor argument with the parsed vertical count, which is the length of
        // one plane's block in Values.
        ValuesPerHalfPlane = VerticalAngles.Count;
        foreach (var str in planes.Select(str => str.Trim(ImportConstants.TinyTrimCharacter)))
        {
            if (Parser.Parser.TryParseDouble(str, out var number, readAsAbsValues))
            {
                HorizontalAngles.Add(number);
            }
            else
            {
                return false;
            }
        }

        // A single plane is treated as lying at 0, whatever angle the file gave.
        if (HorizontalAngles.Count == 1)
        {
            HorizontalAngles[0] = 0;
        }


        foreach (var str in values.Select(str => str.Trim(ImportConstants.TinyTrimCharacter)))
        {
            if (Parser.Parser.TryParseDouble(str, out var number, readAsAbsValues))
            {
                Values.Add(number);
            }
            else
            {
                return false;
            }
        }

        // A closing 360 plane repeats the 0 plane, so it and its trailing block are dropped. For
        // example, 5 planes 0..360 with 37 verticals leave 4 planes and 148 values. With no
        // horizontal angles, Last throws.
        var last = HorizontalAngles.Last();
        if (last.Equals(360))
        {
            HorizontalAngles.Remove(HorizontalAngles.Last());
            Values.RemoveRange(Values.Count - VerticalAngles.Count, VerticalAngles.Count);
        }

        return true;
    }
}
