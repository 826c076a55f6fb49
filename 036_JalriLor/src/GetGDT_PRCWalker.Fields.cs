using System;
using System.Collections.Generic;
using GARSALIA.GDT;

/// <summary>
/// The feature control frame fields and datum references of the PMI walk. A symbol field holds the
/// Unicode code point of its GD&amp;T symbol.
/// </summary>
unsafe partial class GetGDT_PRCWalker
{
    const int DiameterSymbol = 0x2300, LeastMatSymbol = 0x24C1, MaxMatSymbol = 0x24C2, ProjectedZoneSymbol = 0x24C5, RegardlessSymbol = 0x24C8;

    static int Symbol(RTFField field) => (field as RTFSymbolField)?.value ?? 0;

    /// <summary>
    /// A diameter symbol (after "S" a sphere) sets the zone; the first number, or "value/unit" text,
    /// is the main tolerance and makes this box the main tolerance box.
    /// </summary>
    public void HandleBeforeMainTolerance(GDTCheckBasicTol result, GDTCheckComposite compCheck, RTFField field, RTFField[] fields, int i,
                                          bool* gotMainTol, int* mainTolBoxIdx, int boxIdx, string indent)
    {
        double val;
        string str = null;
        if (Symbol(field) == DiameterSymbol)
        {
            if (result is IHaveGDTZoneType zoned)
            {
                var spherical = i > 0 && fields[i - 1].IsString(ref str) && str.Trim() == "S";
                GetGDT_SetToleranceZone(zoned, spherical ? GDTZoneType.Spherical : GDTZoneType.Cylindrical, indent);
            }
            return;
        }
        if (!field.IsDouble(&val))
        {
            // zero here means the text held no "value/unit" tolerance
            val = field.IsString(ref str) ? ParseAndSetSpecialCases(str, result) : 0d;
            if (val == 0d)
            {
                return;
            }
        }
        SetMainToleranceValue(result, compCheck, val);
        *gotMainTol = true;
        *mainTolBoxIdx = boxIdx;
        logger.Trace(indent + "main tolerance " + val + " in box " + boxIdx);
    }

    /// <summary>
    /// After the main tolerance a material condition symbol sets the modifier, and "/unit" text the
    /// per-unit length or area (the unit may follow in the next field).
    /// </summary>
    public void HandleAfterMainTolerance(GDTCheckBasicTol result, RTFField[] fields, int i)
    {
        string str = null;
        var mod = Symbol(fields[i]) switch
        {
            MaxMatSymbol => A3DEMDGDTModifierType.A3DMD_M,
            LeastMatSymbol => A3DEMDGDTModifierType.A3DMD_L,
            RegardlessSymbol => A3DEMDGDTModifierType.A3DMD_S,
            _ => A3DEMDGDTModifierType.A3DMD_NONE
        };
        if (mod != A3DEMDGDTModifierType.A3DMD_NONE)
        {
            if (result is GDTCheckBasicTolWithMatMod withMod)
            {
                withMod.Mod = GetGDT_GetMod(mod);
            }
        }
        else if (fields[i].IsString(ref str) && str.TrimStart().StartsWith("/"))
        {
            var unit = str.Trim().TrimStart('/').Trim();
            if (unit.Length == 0 && i + 1 < fields.Length)
            {
                fields[i + 1].IsString(ref unit);
            }
            if (!string.IsNullOrEmpty(unit))
            {
                SetPerUnitFromExpression(result, unit);
            }
        }
    }

    /// <summary>
    /// The first number after the projected zone symbol is the zone height; without a positive height
    /// the zone stays unset.
    /// </summary>
    public void HandleProjectedZone(IHaveProjectedZone ihp, RTFField[] fields)
    {
        double val;
        for (int i = Array.FindIndex(fields, f => Symbol(f) == ProjectedZoneSymbol) + 1; i > 0 && i < fields.Length; i++)
        {
            if (fields[i].IsDouble(&val))
            {
                if (val > 0)
                {
                    ihp.ProjectedZone = val;
                }
                return;
            }
        }
    }

    /// <summary>
    /// A datum letter in a box after the main tolerance: in a composite's lower tier it only flags the
    /// box, otherwise the datum is referenced in the box's order and becomes lastDatUse.
    /// </summary>
    public void HandleDatumSpecifier(string datID, int boxIdxRelativeToMainTol, GDTCheckComposite compCheck, List<GDTBase> gdtList,
                                     ref GDTDatumUse lastDatUse, GDTBase result, string indent)
    {
        if (compCheck is object)
        {
            SetCompCheckData(compCheck, boxIdxRelativeToMainTol, indent);
            return;
        }
        lastDatUse = AddDatumUse(result as GDTCheck, datID, GetDatumOrder(boxIdxRelativeToMainTol), GDTMatMod.None, gdtList, indent);
    }

    /// <summary>
    /// Adds the datums of a semantic frame row (several for a compound datum such as A-B) to result
    /// in datumOrder.
    /// </summary>
    public void GetGDT_GDT_DatumRow(void* rowData, GDTCheckBasicTol result, GDTDatumOrder datumOrder, List<GDTBase> gdtList, string indent)
    {
        for (var row = (IntPtr)rowData; row != IntPtr.Zero;)
        {
            if (A3DApi.A3DMDFCFRowDatumGet(row, out string datID, out A3DEMDGDTModifierType mod, out row) != A3DStatus.A3D_SUCCESS)
            {
                logger.Trace(indent + "datum row could not be read");
                return;
            }
            AddDatumUse(result, datID, datumOrder, GetGDT_GetMod(mod), gdtList, indent);
        }
    }

    /// <summary>
    /// The use of the datum labelled datID, added to check's datums; null when the datum, the check or
    /// the order is missing.
    /// </summary>
    private GDTDatumUse AddDatumUse(GDTCheck check, string datID, GDTDatumOrder order, GDTMatMod mod, List<GDTBase> gdtList, string indent)
    {
        var datum = GetGDT_FindDatum(datID, gdtList);
        if (check is null || datum is null || order == GDTDatumOrder.None)
        {
            logger.Trace(indent + "datum " + datID + " not referenced, order " + (int)order);
            return null;
        }
        var use = new GDTDatumUse { DatumOrder = order, Mod = mod, Datum = datum };
        (check.Datums ??= new List<GDTDatumUse>()).Add(use);
        return use;
    }

    /// <summary>
    /// Faces of one brep that have an edge in common; faces of different breps never share one.
    /// </summary>
    private static bool DoFacesShareAtLeastOneEdge(long face, long faceBrep, long otherFace, long otherFaceBrep)
    {
        return faceBrep == otherFaceBrep && GetFaceEdges((IntPtr)face).Overlaps(GetFaceEdges((IntPtr)otherFace));
    }

    private static HashSet<IntPtr> GetFaceEdges(IntPtr face)
    {
        var edges = new HashSet<IntPtr>();
        if (A3DApi.A3DTopoFaceGet(face, out IntPtr[] loops) == A3DStatus.A3D_SUCCESS)
        {
            foreach (var loop in loops)
            {
                if (A3DApi.A3DTopoLoopGet(loop, out IntPtr[] coEdges) == A3DStatus.A3D_SUCCESS)
                {
                    foreach (var coEdge in coEdges)
                    {
                        if (A3DApi.A3DTopoCoEdgeGet(coEdge, out IntPtr edge) == A3DStatus.A3D_SUCCESS)
                        {
                            edges.Add(edge);
                        }
                    }
                }
            }
        }
        return edges;
    }
}
