/*
 * Recognizes EULUMDAT text by its layout rather than by a marker: the content is split into lines,
 * and nineteen fixed line positions must parse as integers or floating-point numbers. The reader
 * overload reads the stream to its end, leaving the reader exhausted, and delegates to the string
 * check.
 */
using System.IO;
using Landeno.PhotometrySuite.Import.Enums;

namespace Landeno.PhotometrySuite.Import.Detector;

internal class EulumdatDetector : IPhotometryDetector
{
    public PhotometryFileType GetFileType()
    {
        return PhotometryFileType.Eulumdat;
    }

    public bool IsFileType(StreamReader reader)
    {
        string textContent = reader.ReadToEnd();
        return IsFileType(textContent);
    }

    public bool IsFileType(string text)
    {
        // Listing CRLF first makes a Windows line break count as one separator instead of leaving
        // an extra empty entry; None keeps empty lines, so array index i is always file line i +
        // 1.
        var splittedLines = text.Split(["\r\n", "\r", "\n"], System.StringSplitOptions.None);

        // Index 31 is the highest position checked below, so shorter text is rejected before any
        // lookup can run past the array.
        if (splittedLines.Length < 32) // at least first 32 lines should be present
        {
            return false;
        }

        // Indexes 0, 4, 6 to 11, 13, 16, 27, 29 and 30 are never checked and may hold any text.
        // The integer checks reject a value such as "1.0".
        if (!int.TryParse(splittedLines[1], out var _))
        {
            return false;
        }

        if (!int.TryParse(splittedLines[2], out var _))
        {
            return false;
        }

        if (!int.TryParse(splittedLines[3], out var _))
        {
            return false;
        }

        if (!int.TryParse(splittedLines[5], out var _))
        {
            return false;
        }

        // double.TryParse without a format provider uses the current culture, so whether "12.5" or
        // "12,5" passes depends on the machine's settings.
        if (!double.TryParse(splittedLines[12], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[14], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[15], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[17], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[18], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[19], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[20], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[21], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[22], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[23], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[24], out var _))
        {
            return false;
        }

        if (!int.TryParse(splittedLines[25], out var _))
        {
            return false;
        }

        if (!int.TryParse(splittedLines[26], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[28], out var _))
        {
            return false;
        }

        if (!double.TryParse(splittedLines[31], out var _))
        {
            return false;
        }

        // Reached only when all nineteen checked positions parse.
        return true;
    }
}
