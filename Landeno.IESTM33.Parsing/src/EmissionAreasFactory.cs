/*
 * Builds the emission area container for a LEO's light-emitting surface. GetEmissionAreas first
 * finds the plane the surface lies in from whichever of SizeX, SizeY or SizeZ is near zero. It
 * then adds a bottom and/or top area chosen by LumDistType, and one side area for each C-plane
 * height above zero. The private helpers share that plane result to decide which sizes and
 * displacements become length, width and offsets, and each dimension is rounded to 9 decimal
 * places. Each face receives at most one area, and its count is set to 1 when it does.
 */
using Landeno.IESTM33.Model.IESTM.EmitterNS;
using Landeno.IESTM33.Model.IESTM.EmitterNS.EmissionFacesNS.AreasNS;
using Landeno.IESTM33.Parsing.Enums;
using Structure;

namespace Landeno.IESTM33.Parsing;

/// <summary>
/// Provides a method to generate the IesTM33 EmissionAreas data container 
/// in function of the LEO class features
/// </summary>
internal class EmissionAreasFactory
{
    /// <summary>
    /// Gets the instance of EmissionAreas class in function of the LEO class features
    /// </summary>
    /// <param name="leo">The instance of LEO class containing the data for IESTM33</param>
    internal EmissionAreas GetEmissionAreas(LEO leo)
    {
        var emissionAreas = new EmissionAreas();
        // Resolved before any area is built, so a surface with no size near zero throws
        // InvalidOperationException even when LumDistType and the C heights would add nothing.
        var insertionSide = GetInsertionSide(leo);

        // Value 1 adds only a bottom area, 2 only a top area and 4 both. Any other value, such as
        // 3, adds neither and raises no error.
        switch (leo.LightEmittingSurface.LumDistType)
        {
            case 1:
                CreateBottomArea(leo, insertionSide, emissionAreas);
                break;
            case 2:

                CreateTopArea(leo, insertionSide, emissionAreas);
                break;
            case 4:

                CreateBottomArea(leo, insertionSide, emissionAreas);
                CreateTopArea(leo, insertionSide, emissionAreas);
                break;
        }

        // A null CHeights counts as zero height, so these guards also ensure CHeights is non-null
        // where CreateCArea and CreateC2Area use it with the null-forgiving operator.
        if ((leo.LightEmittingSurface.CHeights?.HeightC0 ?? 0) > 0)
        {
            CreateC0Area(leo, emissionAreas, insertionSide);
        }
        if ((leo.LightEmittingSurface.CHeights?.HeightC90 ?? 0) > 0)
        {
            CreateC90Area(leo, emissionAreas, insertionSide);
        }
        if ((leo.LightEmittingSurface.CHeights?.HeightC180 ?? 0) > 0)
        {
            CreateC180Area(leo, emissionAreas, insertionSide);
        }
        if ((leo.LightEmittingSurface.CHeights?.HeightC270 ?? 0) > 0)
        {
            CreateC270Area(leo, emissionAreas, insertionSide);
        }
        return emissionAreas;
    }

    #region Private methods

    private void CreateTopArea(LEO leo, InsertionSide insertionSide, EmissionAreas emissionAreas)
    {
        var topArea = CreateArea<TopArea>(leo, insertionSide);
        emissionAreas.TopFace.TopArea.Add(topArea);
        // The count is assigned rather than incremented, so it stays 1 for the single area added
        // to this new container.
        emissionAreas.TopFace.NumberTop = 1;
    }

    private void CreateBottomArea(LEO leo, InsertionSide insertionSide, EmissionAreas emissionAreas)
    {
        var bottomArea = CreateArea<BottomArea>(leo, insertionSide);
        emissionAreas.BottomFace.BottomArea.Add(bottomArea);
        emissionAreas.BottomFace.NumberBottom = 1;
    }

    private void CreateC0Area(LEO leo, EmissionAreas emissionAreas, InsertionSide insertionSide)
    {
        var rightArea = CreateCArea<C0Area>(leo, insertionSide);
        emissionAreas.C0Face.C0Area.Add(rightArea);
        emissionAreas.C0Face.NumberC0 = 1;
    }

    private void CreateC90Area(LEO leo, EmissionAreas emissionAreas, InsertionSide insertionSide)
    {
        // The C90 and C270 faces go through CreateC2Area, which sets Width, while C0 and C180 go
        // through CreateCArea, which sets Length.
        var rightArea = CreateC2Area<C90Area>(leo, insertionSide);
        emissionAreas.C90Face.C90Area.Add(rightArea);
        emissionAreas.C90Face.NumberC90 = 1;
    }

    private void CreateC180Area(LEO leo, EmissionAreas emissionAreas, InsertionSide insertionSide)
    {
        var rightArea = CreateCArea<C180Area>(leo, insertionSide);
        emissionAreas.C180Face.C180Area.Add(rightArea);
        emissionAreas.C180Face.NumberC180 = 1;
    }

    private void CreateC270Area(LEO leo, EmissionAreas emissionAreas, InsertionSide insertionSide)
    {
        var rightArea = CreateC2Area<C270Area>(leo, insertionSide);
        emissionAreas.C270Face.C270Area.Add(rightArea);
        emissionAreas.C270Face.NumberC270 = 1;
    }

    private T CreateCArea<T>(LEO leo, InsertionSide insertionSide) where T : EmissionCAreaBase, new()
    {
        var emissionCZone = new T();
        // Height is picked by the runtime type of T. Any other EmissionCAreaBase subtype keeps the
        // Height its constructor leaves.
        if (emissionCZone is C0Area)
        {
            emissionCZone.Height = (decimal)leo.LightEmittingSurface.CHeights!.HeightC0;
        }
        else if (emissionCZone is C180Area)
        {
            emissionCZone.Height = (decimal)leo.LightEmittingSurface.CHeights!.HeightC180;
        }
        // The YZ and XY planes both take Length from SizeY; only XZ takes it from SizeZ.
        if (insertionSide == InsertionSide.YZ)
        {
            emissionCZone.Length = (decimal)leo.LightEmittingSurface.SizeY;
        }
        else if (insertionSide == InsertionSide.XY)
        {
            emissionCZone.Length = (decimal)leo.LightEmittingSurface.SizeY;
        }
        else
        {
            emissionCZone.Length = (decimal)leo.LightEmittingSurface.SizeZ;
        }
        // Rounds to 9 decimal places with midpoints away from zero; for example 0.1234567895
        // becomes 0.123456790 and -0.1234567895 becomes -0.123456790.
        emissionCZone.Length = Math.Round(emissionCZone.Length, 9, MidpointRounding.AwayFromZero);
        emissionCZone.Height = Math.Round(emissionCZone.Height, 9, MidpointRounding.AwayFromZero);

        return emissionCZone;
    }

    private T CreateC2Area<T>(LEO leo, InsertionSide insertionSide) where T : EmissionC2AreaBase, new()
    {
        var emissionC2Zone = new T();
        if (emissionC2Zone is C90Area)
        {
            emissionC2Zone.Height = (decimal)leo.LightEmittingSurface.CHeights!.HeightC90;
        }
        else if (emissionC2Zone is C270Area)
        {
            emissionC2Zone.Height = (decimal)leo.LightEmittingSurface.CHeights!.HeightC270;
        }
        // XY and XZ take Width from SizeX; only YZ takes it from SizeZ.
        if (insertionSide == InsertionSide.XY)
        {
            emissionC2Zone.Width = (decimal)leo.LightEmittingSurface.SizeX;
        }
        else if (insertionSide == InsertionSide.YZ)
        {
            emissionC2Zone.Width = (decimal)leo.LightEmittingSurface.SizeZ;
        }
        else
        {
            emissionC2Zone.Width = (decimal)leo.LightEmittingSurface.SizeX;
        }

        emissionC2Zone.Width = Math.Round(emissionC2Zone.Width, 9, MidpointRounding.AwayFromZero);
        emissionC2Zone.Height = Math.Round(emissionC2Zone.Height, 9, MidpointRounding.AwayFromZero);

        return emissionC2Zone;
    }

    private T CreateArea<T>(LEO leo, InsertionSide insertionSide) where T : EmissionAreaBase, new()
    {
        // Circular is true only when Shape2D equals the Circular member of StructureEnums.Shape2D;
        // any other shape value gives a non-circular area.
        var emissionZone = new T { Circular = leo.LightEmittingSurface.Shape2D == (int)StructureEnums.Shape2D.Circular };

        // Maps the two in-plane axes onto length and width. XY gives Length from Y and Width from
        // X, YZ gives Length from Y and Width from Z, and XZ gives Length from Z and Width from X.
        // A missing ModX, ModY or ModZ gives an offset of 0.
        if (insertionSide == InsertionSide.XY)
        {
            emissionZone.Length = (decimal)leo.LightEmittingSurface.SizeY;
            emissionZone.LengthOffset = (decimal)(leo.LightEmittingSurface.ModY?.Displacement ?? 0);
            emissionZone.Width = (decimal)leo.LightEmittingSurface.SizeX;
            emissionZone.WidthOffset = (decimal)(leo.LightEmittingSurface.ModX?.Displacement ?? 0);
        }
        else if (insertionSide == InsertionSide.YZ)
        {
            emissionZone.Length = (decimal)leo.LightEmittingSurface.SizeY;
            emissionZone.LengthOffset = (decimal)(leo.LightEmittingSurface.ModY?.Displacement ?? 0);
            emissionZone.Width = (decimal)leo.LightEmittingSurface.SizeZ;
            emissionZone.WidthOffset = (decimal)(leo.LightEmittingSurface.ModZ?.Displacement ?? 0);
        }
        else
        {
            emissionZone.Length = (decimal)leo.LightEmittingSurface.SizeZ;
            emissionZone.LengthOffset = (decimal)(leo.LightEmittingSurface.ModZ?.Displacement ?? 0);
            emissionZone.Width = (decimal)leo.LightEmittingSurface.SizeX;
            emissionZone.WidthOffset = (decimal)(leo.LightEmittingSurface.ModX?.Displacement ?? 0);
        }
        emissionZone.Width = Math.Round(emissionZone.Width, 9, MidpointRounding.AwayFromZero);
        emissionZone.Length = Math.Round(emissionZone.Length, 9, MidpointRounding.AwayFromZero);
        emissionZone.LengthOffset = Math.Round(emissionZone.LengthOffset, 9, MidpointRounding.AwayFromZero);
        emissionZone.WidthOffset = Math.Round(emissionZone.WidthOffset, 9, MidpointRounding.AwayFromZero);

        return emissionZone;
    }

    private InsertionSide GetInsertionSide(LEO leo)
    {
        // Tests X, then Y, then Z against an absolute tolerance of 0.0001 and returns on the first
        // match. A surface with SizeX 0.00005 and SizeY 0 is therefore treated as YZ, and Math.Abs
        // makes a value such as -0.00005 count as zero too.
        if (Math.Abs(leo.LightEmittingSurface.SizeX) < 0.0001D)
        {
            return InsertionSide.YZ;
        }
        if (Math.Abs(leo.LightEmittingSurface.SizeY) < 0.0001D)
        {
            return InsertionSide.XZ;
        }
        if (Math.Abs(leo.LightEmittingSurface.SizeZ) < 0.0001D)
        {
            return InsertionSide.XY;
        }
        // Reached when all three sizes are at least 0.0001 in magnitude, for example sizes 0.6,
        // 0.3 and 0.01.
        throw new InvalidOperationException("Undefined insertion side detected");
    }

    #endregion
}
