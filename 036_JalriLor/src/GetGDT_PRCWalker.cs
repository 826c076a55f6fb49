/*
 * Walks a PRC model's PMI annotations and turns them into GD&T data. For each linked face, it
 * pulls CAD geometry and a face mesh, then folds faces that are the same CAD feature into one
 * ExtractedGeom entry. Those entries are then resolved into GDTFeature objects, merging with
 * features that already belong to GD&T items when any feature ID overlaps. The rest of the methods
 * parse feature-control-frame text into check objects: tolerance values, per-unit length or area,
 * datum letters, material modifiers and tolerance zones. Successive tiers of the same check type
 * are merged into one composite check. The logger and the processing mask are the only state
 * shared by these methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using JalriLor;
using static JalriLor.OperationsOuter;

// this class handles processing to walk through the PMI tree and get DTM data
unsafe partial class GetGDT_PRCWalker : PRCWalker
{
    /// <summary>
    /// Sink for every trace message written by the methods below; set once in the constructor.
    /// </summary>
    ILogIt logger;
    /// <summary>
    /// Selects which processing steps run; it starts as ParseTolerance until SetProcessingMask
    /// replaces it.
    /// </summary>
    ProcessingFlags ProcessingMask;
    public GetGDT_PRCWalker()
    {

        logger = new LogItTestDouble();
        ProcessingMask = ProcessingFlags.ParseTolerance;
    }

    public void SetProcessingMask(ProcessingFlags flags)
    {
        ProcessingMask = flags;
    }

    public ProcessingFlags GetProcessingMask()
    {
        return ProcessingMask;
    }
    /// <summary>
    /// Called when the walk starts; it caps traversal at the annotation entity type, so this walker
    /// visits PMI entries rather than the topology beneath them.
    /// </summary>
    public override unsafe void VisitBegin(PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking)
    {
        SetDepthLimit(PRCEntityType.Annotation);
    }
    /// <summary>
    /// Returns true only when the outer extraction returns a result, that result reports geometry,
    /// and its SelectionGeometry is non-null. faceMesh is copied from any non-null result, even
    /// when the method then returns false. After a non-null result, geom is reset to null on
    /// failure. When the call yields nothing, both ref arguments keep what the caller passed in.
    /// </summary>
    private unsafe bool ExtractGeometry(CADModel cadModelHolder, void* pModelFile, string facePath, ref GeometryBase geom, ref NMesh faceMesh)
    {
        var pModelFilePtr = new IntPtr(pModelFile);
        var gotGeom = false;
        var ret = OperationsOuter.ExtractGeometryFromCADOuter(cadModelHolder, pModelFilePtr, NVector3.Invalid, facePath, false);
        if (ret is null) { return false; }
        faceMesh = ret.FaceMesh;
        gotGeom = ret.GotGeometry;
        if (gotGeom)
        {
            geom = ret.SelectionGeometry;
            if (geom != null)
            {
                return true;
            }
        }

        geom = null;

        return false;
    }

    /// <summary>
    /// Tries to fold linked face i into an existing entry of finalGeomList. The first entry whose
    /// geometry IsSameCADFeature (within lengthTolCAD) wins, and true is returned. Planes need an
    /// extra check: they merge only if face i shares at least one edge with a face already in that
    /// entry. A coplanar but separate face therefore moves on to the next candidate. Returns false
    /// when nothing matches, so the caller adds the geometry as new.
    /// </summary>
    private unsafe bool FindDuplicateGeometry(GeometryBase thisGeom, void* thisEntity, void* thisEntityBrep, NMesh thisFaceMesh,
                                              List<ExtractedGeom> finalGeomList, EntityList* linkedEntities, EntityList* linkedEntityBreps, int i,
                                              double lengthTolCAD, List<string> linkedEntityIDs, string indent)
    {
        // compare with all existing geoms
        if (thisGeom is null)
        {
            logger.Trace(indent + "skipping dup check for null geom at i=" + i);
            return false;
        }

        for (int j = 0, loopTo = finalGeomList.Count - 1; j <= loopTo; j++)
        {
            var existingGeom = finalGeomList[j];
            var reason = "unknown";
            if (existingGeom.Geom is object && thisGeom.IsSameCADFeature(existingGeom.Geom, lengthTolCAD, ref reason))
            {
                logger.Trace(string.Format("{0}found dup geom, i={1}, j={2}, reason: {3}", indent, i, j, reason));
                if (thisGeom is Plane)
                {
                    // need to verify that the planes at least share one edge along their length

                    // [self vs other] position and index in all arrays
                    var iPos = i * 8L;
                    // Each EntityList is read as a pointer to a block of 8-byte entries, so entry
                    // i lies at data + i*8. The entity list and the brep list are indexed with the
                    // same i, so a face and its brep must sit at matching positions, and those
                    // positions must match linkedEntityIDs.
                    var entitiesData = *(long*)linkedEntities;
                    var entityBrepsData = *(long*)linkedEntityBreps;
                    var thisFaceAddr = *(long*)(entitiesData + iPos);
                    var thisFaceBrepAddr = *(long*)(entityBrepsData + iPos);
                    var sharesEdge = false;
                    foreach (var existingID in existingGeom.FeatureIDs)
                    {
                        // Each ID already in the entry is mapped back to its index in
                        // linkedEntityIDs to reach that face's pointers. IDs that are not found
                        // are skipped and cannot prove a shared edge.
                        var jIdx = linkedEntityIDs.IndexOf(existingID);
                        if (jIdx < 0) { continue; }
                        var jPos = jIdx * 8L;
                        var otherFaceAddr = *(long*)(entitiesData + jPos);
                        var otherFaceBrepAddr = *(long*)(entityBrepsData + jPos);
                        if (DoFacesShareAtLeastOneEdge(thisFaceAddr, thisFaceBrepAddr, otherFaceAddr, otherFaceBrepAddr))
                        {
                            sharesEdge = true;
                            break;
                        }
                    }
                    if (sharesEdge)
                    {
                        // at least one shared edge here so this is a real duplicate
                    }
                    else
                    {
                        logger.Trace(indent + "duplicate planes do not share any edges, overriding dup check and considering these unique");
                        // Moves on to the next candidate instead of merging. If no later candidate
                        // matches, the method returns false for this plane.
                        continue;
                    }
                }

                // The merge step: the new face's ID joins the entry, the IDs are kept sorted, and
                // the face mesh is appended when one was extracted.
                existingGeom.FeatureIDs.Add(linkedEntityIDs[i]);
                existingGeom.FeatureIDs.Sort();
                if (thisFaceMesh is object)
                {
                    existingGeom.FaceMesh.Append(thisFaceMesh, updateMetadata: true);
                }

                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Traces each entry's geometry type and value, or "null", followed by its feature IDs, one
    /// indent level deeper.
    /// </summary>
    private void LogGeometryItems(List<ExtractedGeom> finalGeomList, string indent)
    {
        for (int j = 0, loopTo = finalGeomList.Count - 1; j <= loopTo; j++)
        {
            var extractedGeom = finalGeomList[j];

            var geom = extractedGeom.Geom;
            if (geom is object)
            {
                logger.Trace(indent + indentString + "geom: " + geom.GetType().Name + ", " + geom);
            }
            else
            {
                logger.Trace(indent + indentString + "geom: null");
            }

            for (int k = 0, loopTo1 = extractedGeom.FeatureIDs.Count - 1; k <= loopTo1; k++)
                logger.Trace(indent + indentString + indentString + "path: " + extractedGeom.FeatureIDs[k]);
        }
    }

    /// <summary>
    /// Builds one GDTFeature per extracted geometry. If the geometry shares any feature ID with a
    /// feature of an existing GD&amp;T item, that feature is updated and reused. Otherwise a new
    /// feature is made with a CADFeature nominal on this model and a fresh mesh. An existing
    /// feature can be added to the result more than once when several entries overlap it.
    /// </summary>
    private List<GDTFeature> ResolveGDTFeatures(CADModel cadModelHolder, List<ExtractedGeom> finalGeomList, List<GDTBase> gdtList, string indent)
    {
        var ret = new List<GDTFeature>();
        foreach (var geom in finalGeomList)
        {
            if (FindAndUpdateExistingFeature(geom, gdtList, ret))
            {// actually that's all for now  pretty simple
            }
            else
            {// seed a new feature
                var cadFeat = new CADFeature();
                cadFeat.Model = cadModelHolder;
                // Assigns the entry's ID list itself, so the new CADFeature and the ExtractedGeom
                // share one list.
                cadFeat.FeatureIDs = geom.FeatureIDs;
                var feat = new GDTFeature();
                feat.Nominal = cadFeat;
                feat.NominalMesh = new NMesh();
                var geomFaceMesh = geom.FaceMesh;
                if (geomFaceMesh is object)
                {
                    feat.NominalMesh.Append(geomFaceMesh, updateMetadata: true);
                }

                ret.Add(feat);
            }
        }

        return ret;
    }

    /// <summary>
    /// Scans every feature of every GD&amp;T item and stops at the first CADFeature sharing at
    /// least one ID with geom. It widens that feature's IDs to the sorted union, appends the mesh,
    /// and adds the feature to feats. Features with a non-CAD nominal are ignored.
    /// </summary>
    private bool FindAndUpdateExistingFeature(ExtractedGeom geom, List<GDTBase> gdtList, List<GDTFeature> feats)
    {
        for (int j = 0, loopTo = gdtList.Count - 1; j <= loopTo; j++)
        {
            var gdt = gdtList[j];
            for (int k = 0, loopTo1 = gdt.Features.Count - 1; k <= loopTo1; k++)
            {
                var gdtFeat = gdt.Features[k];
                if (gdtFeat.Nominal is CADFeature cadFeat)
                {
                    var intersect = geom.FeatureIDs.Intersect(cadFeat.FeatureIDs);
                    if (intersect is object && intersect.Any())
                    {
                        // we have match
                        // combine features with this existing one
                        var comb = new List<string>();
                        comb.AddRange(geom.FeatureIDs);
                        comb.AddRange(cadFeat.FeatureIDs);
                        // Example: geom IDs {a, c} and feature IDs {b, c} combine to a, c, b, c;
                        // the set and sort yield a, b, c.
                        var combo2 = new List<string>(new HashSet<string>(comb));  // removes dups
                        combo2.Sort();
                        cadFeat.FeatureIDs = combo2;
                        var geomFaceMesh = geom.FaceMesh;
                        if (geomFaceMesh is object)
                        {
                            gdtFeat.NominalMesh.Append(geomFaceMesh, updateMetadata: true);
                        }

                        feats.Add(gdtFeat);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Routes every field of one box to the before-main or after-main handler. gotMainTol is
    /// re-read through its pointer for each field, so if the before-main handler sets it, the
    /// remaining fields (and later boxes that share the flag) take the after-main path.
    /// </summary>
    public void HandleToleranceBox(GDTCheckBasicTol result, GDTCheckComposite compCheck, RTFField[] fields, bool* gotMainTol,
                                   int* mainTolBoxIdx, int boxIdx, string indent)
    {
        for (int i = 0, loopTo = fields.Length - 1; i <= loopTo; i++)
        {
            if (*gotMainTol)
            {
                HandleAfterMainTolerance(result, fields, i);
            }
            else
            {
                HandleBeforeMainTolerance(result, compCheck, fields[i], fields, i, gotMainTol,
                                          mainTolBoxIdx, boxIdx, indent);
            }
        }

        // additional cleanup
        if (result is IHaveProjectedZone ihp)
        {
            // Runs once after all fields have been routed, so projected-zone handling can see the
            // whole field array.
            HandleProjectedZone(ihp, fields);
        }
    }

    /// <summary>
    /// For a composite check, the value overwrites the newest lower tier, so ToleranceLowerTiers
    /// must hold at least one element or the index of -1 throws. Without a composite, it sets the
    /// check's main Tolerance. Always returns true.
    /// </summary>
    public bool SetMainToleranceValue(GDTCheckBasicTol result, GDTCheckComposite compCheck, double val)
    {
        if (compCheck is object)
        {
            var idx = compCheck.ToleranceLowerTiers.Count - 1;
            compCheck.ToleranceLowerTiers[idx] = val;
        }
        else
        {
            result.Tolerance = val;
        }

        return true;
    }

    /// <summary>
    /// Straightness takes the whole expression as its per-unit length. Flatness gets the area
    /// parsing below. Any other check type is left unchanged, as are unparsable numbers.
    /// </summary>
    public void SetPerUnitFromExpression(GDTCheckBasicTol result, string expression)
    {
        if (result is GDTCheckStraightness straightness)
        {
            if (double.TryParse(expression, out var val))
            {
                straightness.PerUnitLength = val;
            }
        }
        else if (result is GDTCheckFlatness flatness)
        {
            SetFlatnessPerUnitFromExpression(expression, flatness);
        }
    }

    public void SetStraightnessPerUnitFromExpression(string expression, GDTCheckStraightness straightness)
    {
        if (double.TryParse(expression, out var val))
        {
            straightness.PerUnitLength = val;
        }
    }

    /// <summary>
    /// Example: "100x200" splits case-insensitively into "100" and "200", giving a rectangular area
    /// of length 100 and width 200. A lone number such as "25" becomes the diameter for a circular
    /// area or the length for a square area.
    /// </summary>
    public void SetFlatnessPerUnitFromExpression(string expression, GDTCheckFlatness flatness)
    {
        var parts = Regex.Split(expression, "X", RegexOptions.IgnoreCase);
        if (parts.Length == 2)
        {
            // get PerUnitAreaLength head[0] and PerUnitAreaWidth 
            // axis length may be tail-ended with X, so remove non digits
            flatness.PerUnitAreaType = GDTFlatnessPerUnitAreaType.RectangularArea;
            // The type is already switched to rectangular before either number is parsed, so a
            // part that fails to parse leaves its dimension unchanged under the new type.
            if (double.TryParse(parts[0], out var valA))
            {
                flatness.PerUnitAreaLength = valA;
            }

            if (double.TryParse(parts[1], out var valB))
            {
                flatness.PerUnitAreaWidth = valB;
            }
        }
        else if (double.TryParse(expression, out var val))
        {
            // A single value is stored only when the area type is already circular or square. With
            // any other type, it is dropped.
            if (flatness.PerUnitAreaType == GDTFlatnessPerUnitAreaType.CircularArea)
            {
                flatness.PerUnitAreaDiameter = val;
            }
            else if (flatness.PerUnitAreaType == GDTFlatnessPerUnitAreaType.SquareArea)
            {
                flatness.PerUnitAreaLength = val;
            }
        }
    }

    /// <summary>
    /// Accepts text made only of uppercase datum letters joined by hyphens, such as "A" or "A - B".
    /// Each letter group goes to HandleDatumSpecifier in order, with the same box index. Any other
    /// text, including lowercase or digits, returns without changes.
    /// </summary>
    public void HandleDatumFromExpression(string str, int boxIdxRelativeToMainTol, GDTCheckComposite compCheck,
                                          List<GDTBase> gdtList, ref GDTDatumUse lastDatUse, GDTBase result, string indent)
    {
        // Case-sensitive and anchored, with whitespace allowed around each letter group and
        // hyphen; group 1 captures the full hyphenated run.
        var match = new Regex(@"^\s*([A-Z]+(?:\s*-\s*[A-Z]+)*)\s*$").Match(str);
        if (!match.Success)
        {
            return;
        }

        var text = match.Groups[1].Value;
        var datumParts = text.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);

        for (int d = 0, loopTo = datumParts.Length - 1; d <= loopTo; d++)
        {
            var datID = datumParts[d].Trim();      // A

            HandleDatumSpecifier(datID, boxIdxRelativeToMainTol, compCheck, gdtList, ref lastDatUse, result, indent);
        }
    }

    /// <summary>
    /// Box positions 1, 2 and 3 mark the newest entry of the primary, secondary or tertiary
    /// lower-tier datum flags, which must be non-empty. Any other position does nothing.
    /// </summary>
    public void SetCompCheckData(GDTCheckComposite compCheck, int boxIdxRelativeToMainTol, string indent)
    {
        if (boxIdxRelativeToMainTol == 1)
        {
            var idx = compCheck.PrimaryDatumsLowerTiers.Count - 1;
            compCheck.PrimaryDatumsLowerTiers[idx] = true;
        }
        else if (boxIdxRelativeToMainTol == 2)
        {
            var idx = compCheck.SecondaryDatumsLowerTiers.Count - 1;
            compCheck.SecondaryDatumsLowerTiers[idx] = true;
        }
        else if (boxIdxRelativeToMainTol == 3)
        {
            var idx = compCheck.TertiaryDatumsLowerTiers.Count - 1;
            compCheck.TertiaryDatumsLowerTiers[idx] = true;
        }
    }

    /// <summary>
    /// Positions 1 to 3 map to primary, secondary and tertiary; any other value gives None.
    /// </summary>
    public GDTDatumOrder GetDatumOrder(int boxIdxRelativeToMainTol)
    {
        if (boxIdxRelativeToMainTol == 1)
        {
            return GDTDatumOrder.Primary;
        }
        else if (boxIdxRelativeToMainTol == 2)
        {
            return GDTDatumOrder.Secondary;
        }
        else if (boxIdxRelativeToMainTol == 3)
        {
            return GDTDatumOrder.Tertiary;
        }

        return GDTDatumOrder.None;
    }

    /// <summary>
    /// Returns the first GDTDatum whose name ends in uppercase letters in parentheses equal to
    /// datID. For example, "Datum Plane (A)" matches "A", but "Datum A" matches nothing. Returns
    /// null if none match.
    /// </summary>
    public GDTDatum GetGDT_FindDatum(string datID, List<GDTBase> gdtList)
    {
        foreach (GDTBase gdt in gdtList)
        {
            if (gdt is GDTDatum gdtDatum)
            {
                // datum letter is last characters in name, like Datum Plane (A)
                var reg = ".*\\(([A-Z]+)\\)$";
                var reObj = Regex.Match(gdtDatum.Name, reg);

                if (reObj is object && reObj.Success)
                {
                    if (reObj.Groups.Count == 2)
                    {
                        if (reObj.Groups[1].Value == datID)
                        {
                            return gdtDatum;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Decides whether a new single check starts a new entry or continues the previous one. With an
    /// empty list, or a last entry of an unrelated type, singleCheck is returned and the list is
    /// untouched. If the last entry has singleCheck's type, it is treated as the upper tier: it is
    /// removed, and the composite is seeded with its datums, tolerance and (for true position)
    /// modifier, then returned. If the last entry is already of the composite's type, it is removed
    /// and returned. compositeCheck is dereferenced unless the last entry has singleCheck's type.
    /// </summary>
    public GDTCheckBasicTol GetGDT_CreateCompositeCheck(List<GDTCheckBasicTol> results, GDTCheckBasicTol singleCheck,
                                                         GDTCheckComposite compositeCheck)
    {
        GDTCheckBasicTol result;

        // merge result here
        if (results.Count == 0)
        {
            result = singleCheck;
        }
        else
        {
            result = results[results.Count - 1];
            if (result.GetType() != singleCheck.GetType() && result.GetType() != compositeCheck.GetType())
            {// they are unrelated so stop
                result = singleCheck;
            }
            else if (result.GetType() == singleCheck.GetType())
            {// these are different tiers of the same type, so update and 
                var tier = result;
                result = compositeCheck;

                // remove last check from list
                results.RemoveAt(results.Count - 1);

                // seed composite with data from upper tier (no datums yet)
                if (tier is object)
                {
                    if (compositeCheck is object)
                    {
                        // Assigns the upper tier's datum collection itself, so the composite and
                        // the removed tier share it.
                        compositeCheck.Datums = tier.Datums;
                    }

                    if (compositeCheck is object)
                    {
                        compositeCheck.Tolerance = tier.Tolerance;
                    }
                }

                if (tier is GDTCheckTruePosition tpb && compositeCheck is GDTCheckCompositeTruePosition tpc)
                {
                    tpc.Mod = tpb.Mod;
                }
            }
            else if (result.GetType() == compositeCheck.GetType())
            {// remove last check from list
                results.RemoveAt(results.Count - 1);
                // good, this one will go in the list next
            }
        }

        return result;
    }

    public void GetGDT_SetToleranceZone(IHaveGDTZoneType haveGDTZoneType, GDTZoneType zoneType, string indent)
    {
        haveGDTZoneType.GDTZoneType = zoneType;
        var format = "{0}>> set {1} tolerance zone";
        logger.Trace(string.Format(format, indent, zoneType.ToString()));
    }

    /// <summary>
    /// Example: "0.05/25" returns 0.05 and applies 25 as the per-unit value through
    /// SetPerUnitAttributes. Text with no slash, more than one slash, or an unparsable first part
    /// returns 0 and changes nothing.
    /// </summary>
    public double ParseAndSetSpecialCases(string stringValue, GDTCheckBasicTol result)
    {
        string[] splitVals = stringValue.Split('/');

        if (splitVals.Length == 2 && double.TryParse(splitVals[0], out var val))
        {
            SetPerUnitAttributes(splitVals[1], result);
            return val;
        }

        return 0d;
    }

    /// <summary>
    /// Uses the same dispatch as SetPerUnitFromExpression: straightness takes a per-unit length,
    /// flatness gets area parsing, and other types are ignored.
    /// </summary>
    public void SetPerUnitAttributes(string section, GDTCheckBasicTol result)
    {
        if (result is GDTCheckStraightness straightness)
        {
            // section is PER UNIT LENGTH
            if (double.TryParse(section, out var val))
            {
                straightness.PerUnitLength = val;
            }
        }
        else if (result is GDTCheckFlatness flatness)
        {
            SetFlatnessPerUnitFromExpression(section, flatness);
        }
    }

    /// <summary>
    /// A null row does nothing. Without a composite, the row's datums are read into result. With a
    /// composite, the row is not read; only the matching lower-tier flag is set.
    /// </summary>
    public void ProcessSemanticDatum(void* rowData, GDTDatumOrder datumOrder, string datumType,
                                             GDTCheckBasicTol result, GDTCheckComposite compCheck, List<GDTBase> gdtList, string indent)
    {
        if (rowData != null)
        {
            // handle a shorter tolerance
            // this doesn't set data on new box, it sets into currently active set
            logger.Trace(indent + datumType + " dats");
            if (compCheck is null)
            {
                GetGDT_GDT_DatumRow(rowData, result, datumOrder, gdtList, indent);
            }
            else
            {
                // The enum's numeric value is used as the box position that SetCompCheckData
                // expects.
                SetCompCheckData(compCheck, (int)datumOrder, indent);
            }
        }
    }

    /// <summary>
    /// M maps to MMC and L maps to LMC. F, S and any unlisted modifier all end up as RFS.
    /// </summary>
    public GDTMatMod GetGDT_GetMod(A3DEMDGDTModifierType mod)
    {
        switch (mod)
        {
            case A3DEMDGDTModifierType.A3DMD_S:
                {
                    break;
                }

            case A3DEMDGDTModifierType.A3DMD_M:
                {
                    return GDTMatMod.MMC;
                }

            case A3DEMDGDTModifierType.A3DMD_L:
                {
                    return GDTMatMod.LMC;
                }

            case A3DEMDGDTModifierType.A3DMD_F:
                {
                    return GDTMatMod.RFS;
                }
        }

        return GDTMatMod.RFS; // the default
    }


}
