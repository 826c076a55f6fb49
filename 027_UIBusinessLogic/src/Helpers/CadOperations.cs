using System;
using System.Linq;
using System.Collections.Generic;
using UI.Interfaces.Data;
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Core;
using GARSALIA.GraphicsPanes;
using UI.Interfaces.Graphics;
using UI.Settings;
using UI.Settings.Base;
using UI.Localization;
using GARSALIA.Graphics;
using GARSALIA.Geometry;

namespace UI.BusinessLogic.Helpers
{
    /// <summary>
    /// Turns CAD selections into measurement toys, merges equivalent pieces, edits model faces and
    /// builds location markers.
    /// </summary>
    public static class CadOperations
    {
        /// <summary>
        /// Returns one toy per selection, except that merged toys in GeneralSurface, PrimitiveGeometry and
        /// EdgeCurve modes collapse into the first one kept. Selections that give no geometry or have the
        /// wrong entity type are skipped.
        /// </summary>
        public static List<PhysicalToy> CreatePhysicalToysFromCadExtraction(IFacade facade, IEnumerable<ICadComponentSelection> cadSelections, CadExtractionMode extractionMode)
        {
            //This dictionary will be used to group extracted elements so that physical toys are not extracted
            //individually element by element.
            var physToyToPaths = new Dictionary<PhysicalToy, Tuple<List<string>, CADToy>>();

            foreach (var selectedOb in cadSelections)
            {
                PhysicalToy physToy = null;

                switch (extractionMode)
                {
                    case CadExtractionMode.SurfacePoints:
                    case CadExtractionMode.Centroid:
                        // SurfacePoints and Centroid both use the picked point and normal, so
                        // neither mode reads extracted geometry.
                        physToy = new PointToy { Point = selectedOb.ComponentInfo.SelectedPointOnModel, Normal = selectedOb.ComponentInfo.SelectedNormalOnModel, Name = Strings.Extracted_Point };
                        physToyToPaths.Add(physToy, null);
                        break;
                    case CadExtractionMode.EdgePoints:
                        // A selection with no edge point under it yields no toy, and nothing is
                        // added to the dictionary.
                        if (selectedOb.ComponentInfo.EdgePoint != null)
                        {
                            physToy = new PointToyBase() { Point = selectedOb.ComponentInfo.EdgePoint.EdgePoint.point, Name = Strings.CAD_Point };
                            physToyToPaths.Add(physToy, null);
                        }
                        break;
                    case CadExtractionMode.PrimitiveGeometry:
                    case CadExtractionMode.GeneralSurface:
                    case CadExtractionMode.EdgeCurve:
                        //Get geometry if this extraction mode needs it.
                        var result = selectedOb.ComponentInfo.SubEntity.Entity.ExtractResults ?? ExtractGeometryFromCad(facade, selectedOb.ComponentInfo);

                        //Get the cadModelToy
                        var cadModelToy = (CADToy)((IExposeToy)selectedOb.ComponentInfo?.Ob)?.GetToy();

                        if (extractionMode == CadExtractionMode.PrimitiveGeometry)
                        {
                            // In PrimitiveGeometry mode a selection with no extracted geometry is
                            // dropped by going straight to the next selection.
                            if (result?.GotGeometry != true)
                                continue;

                            //To make sure both the physToy and the tuple contain different geom variables
                            physToy = MetrologyBuilding.MakePhysicalToyFromGeometryBase(result.SelectionGeometry.MakeCopy());
                        }
                        else if (extractionMode == CadExtractionMode.GeneralSurface)
                        {
                            //Not a feature element, exit
                            if (selectedOb.ComponentInfo.SubEntity.Entity.TypeOfEntity != CADModelEntity.EntityType.Feature)
                                continue;

                            // Copying the model transform keeps the feature toy separate from
                            // later changes to the model's transform. A null model transform is
                            // passed through as it is.
                            physToy = new CADFeatureToy() { Transform = new NTransform(cadModelToy?.Transform) };
                        }
                        else
                        {
                            //Not a curve element, exit
                            if (selectedOb.ComponentInfo.SubEntity.Entity.TypeOfEntity != CADModelEntity.EntityType.Curve)
                                continue;

                            physToy = new CADCurveToy() { Transform = new NTransform(cadModelToy?.Transform) };
                        }

                        // Path info is recorded only when the owning CAD toy is known. Otherwise
                        // the toy is stored with null info, and SetCadModelInfo is never called
                        // for it below.
                        if (cadModelToy != null)
                        {
                            physToyToPaths.Add(physToy, Tuple.Create(new List<string> { selectedOb.ComponentInfo.SubEntity.Entity.EntityPath }, cadModelToy));

                            //If the toy is a CADCurveToy, add the actual curve(s)
                            if (physToy is CADCurveToy curveToy)
                            {
                                var defaultUnits = facade.Building.Converter.BuildingUnits;
                                // The points come from tessellating this single edge path.
                                // 0.00393701 is the tolerance passed to the tessellation, given in
                                // the building's units.
                                var curvePoints = cadModelToy.Model.GetPointsFromEdgeTessellation(defaultUnits, new HashSet<string> { selectedOb.ComponentInfo.SubEntity.Entity.EntityPath }, 0.00393701);
                                // Only the first tessellated curve is attached. A null or empty
                                // result leaves the curve toy without any curves.
                                if (curvePoints?.FirstOrDefault() is var point && point != null)
                                {
                                    curveToy.AddCurve(cadModelToy.Model, point.Value.Key, point.Value.Value);
                                }
                            }
                        }
                        else
                        {
                            physToyToPaths.Add(physToy, null);
                        }

                        // The mesh is copied so that combining meshes later with Append does not
                        // change the cached extraction result.
                        physToy.GraphicalMesh = result?.FaceMesh?.MakeCopy();
                        break;
                }

                if (physToy != null)
                {
                    physToy.WasExtractedFromCad = true;
                    // A plane extracted from CAD is re-centred within its bounding points.
                    if (physToy is PlaneToy pt)
                    {
                        pt.BoundedPlaneGeom.CenterPlaneWithinBoundingPoints();
                    }
                }
            }

            // Merging is only attempted when there are at least two toys. SurfacePoints, Centroid
            // and EdgePoints results are never merged.
            if (physToyToPaths.Count > 1)
            {
                if (extractionMode == CadExtractionMode.GeneralSurface) //If all features are extracted, combine them into a single graphic
                {
                    CombineEquivalentGeometry(physToyToPaths, extractionMode == CadExtractionMode.GeneralSurface);
                }
                else if (extractionMode == CadExtractionMode.PrimitiveGeometry) //if whole element mode and more than one physToy was created, try to combine
                {
                    CombineEquivalentGeometry(physToyToPaths, false);
                }
                else if (extractionMode == CadExtractionMode.EdgeCurve) //if this is a curve element and more than one curve found, combine into a single curve
                {
                    CombineEdgeCurves(physToyToPaths);
                }
            }

            //set the properties on the actual physical toy.
            foreach (var pair in physToyToPaths)
            {
                var info = pair.Value;

                if (info != null)
                {
                    var elementPaths = info.Item1;
                    var cadModel = info.Item2;
                    pair.Key.SetCadModelInfo(cadModel, elementPaths);
                }
            }

            return physToyToPaths.Keys.ToList();
        }

        /// <summary>
        /// Greedy grouping: each toy that still remains absorbs every later toy whose geometry
        /// merges with it. Toys without a graphical mesh are never used as a base. When the flag is
        /// set, every remaining toy is absorbed regardless of its geometry.
        /// </summary>
        private static void CombineEquivalentGeometry(Dictionary<PhysicalToy, Tuple<List<string>, CADToy>> physToyToPaths, bool combineAllRegardlessOfGeometry)
        {
            var remainingPhysToy = new List<PhysicalToy>(physToyToPaths.Keys);

            while (remainingPhysToy.Any())
            {
                var first = remainingPhysToy.First();
                remainingPhysToy.Remove(first);
                if (first.GraphicalMesh == null) continue;

                var firstGeom = first.GetGeometry();

                // The loop walks backwards so that RemoveAt(i) does not shift the entries still
                // waiting to be checked.
                for (var i = remainingPhysToy.Count - 1; i >= 0; i--)
                {
                    var next = remainingPhysToy[i];
                    var nextGeom = next.GetGeometry();
                    // Two toys without geometry count as equivalent. Merge is called with the same
                    // extraction tolerance for both of its tolerance arguments.
                    if (combineAllRegardlessOfGeometry || ((firstGeom == null && nextGeom == null) || (firstGeom != null && firstGeom.Merge(nextGeom, OverwriteSettingsProfile<ApplicationSettings>.Instance.GeomExtractMaxTol, OverwriteSettingsProfile<ApplicationSettings>.Instance.GeomExtractMaxTol))))
                    {
                        first.GraphicalMesh.Append(next.GraphicalMesh, true);
                        // A toy stored with null info adds no paths. If the base has null info it
                        // takes over the absorbed toy's path tuple.
                        if (physToyToPaths[next] != null)
                        {
                            if (physToyToPaths[first] == null)
                                physToyToPaths[first] = Tuple.Create(new List<string>(physToyToPaths[next].Item1), physToyToPaths[next].Item2);
                            else
                                physToyToPaths[first].Item1.AddRange(physToyToPaths[next].Item1);
                        }
                        next.SetCadModelInfo(null, null); // remove deleted model/path info from the merged toy since all are extracted.
                        physToyToPaths.Remove(next);
                        remainingPhysToy.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Folds every curve toy into the first one, pooling their paths and first curves. All keys
        /// are assumed to be CADCurveToy with non-null path tuples.
        /// </summary>
        private static void CombineEdgeCurves(Dictionary<PhysicalToy, Tuple<List<string>, CADToy>> physToyToElementPaths)
        {
            var physToys = physToyToElementPaths.Keys.ToList();
            var firstCurveToy = (CADCurveToy)physToys.FirstOrDefault();
            if (firstCurveToy == null) return;

            for (int i = physToys.Count - 1; i > 0; i--)
            {
                var cadCurveToy = physToys[i];
                physToyToElementPaths[firstCurveToy].Item1.AddRange(physToyToElementPaths[cadCurveToy].Item1);
                physToyToElementPaths.Remove(cadCurveToy);
                cadCurveToy.SetCadModelInfo(null, null); // remove deleted model/path info from the merged toy since all are extracted.

                // Only the first curve of each absorbed toy is carried over, and an empty curve
                // set is skipped.
                var cadCurveElements = ((CADCurveToy)cadCurveToy).CurveElements.FirstOrDefault();

                if (cadCurveElements.Key != null)
                {
                    firstCurveToy.AddCurve(cadCurveElements);
                }

                physToys.RemoveAt(i);
            }
        }

        private static CADGeometryExtractResults ExtractGeometryFromCad(IFacade facade, SelectedObCADModelInfo selCADInfo)
        {
            //Geom is not yet cached, compute geometry.
            if (selCADInfo is null || selCADInfo.SubEntity?.Entity?.Owner is not { } cadModel)
            {
                return null;
            }

            var building = facade.Building;

            return cadModel.ExtractGeometryFromCAD(building.Converter.BuildingUnits, selCADInfo.SelectedPointOnModel, selCADInfo.SubEntity.Entity.EntityPath, true);
        }

        /// <summary>
        /// Runs synchronously, so callers catch its exceptions. Selections are grouped per model,
        /// so each model is edited once with all of its face paths.
        /// </summary>
        public static void ModifyFaces(IFacade facade, List<SelectedObCADModelInfo> results, CadFaceOperation optype)
        {
            var msgMaps = new Dictionary<CadModelPack, HashSet<string>>();

            foreach (var result in results)
            {
                var selCadModel = result.SubEntity.Entity.Owner;
                // This is a linear search by model reference, because CadModelPack does not
                // override equality.
                var entryFound = msgMaps.Keys.FirstOrDefault(k => k.theModel == selCadModel);

                if (entryFound == null)
                {
                    var newMessage = new CadModelPack { theModel = selCadModel, theToy = (result.Ob as IExposeToy)?.GetToy() };
                    msgMaps.Add(newMessage, new HashSet<string>());
                    entryFound = newMessage;
                }

                msgMaps[entryFound].Add(result.SubEntity.Entity.EntityPath);
            }

            foreach (var model in msgMaps.Keys)
            {
                if (msgMaps[model].Count == 0) continue;

                var panes = facade.GraphicsPaneMgr.GetPanes().ToList();

                foreach (var graphicsPane in panes)
                {
                    // Pane operators are disabled and the graphics queue is drained before the
                    // model changes, so no pane works with faces that are being edited.
                    graphicsPane.EnableOperators = false;
                }

                facade.GraphicsPaneMgr.WaitForQueueToCatchUp();

                if(optype == CadFaceOperation.Delete)
                {
                    model.theModel.DeleteFacesFromModel(msgMaps[model].ToList(), CancellationToken.None);
                }
                else
                {
                    model.theModel.ReverseFaceNormals(msgMaps[model].ToList(), CancellationToken.None);
                }

                // The old graphics are removed before the toy is marked dirty, and both queues are
                // drained before the operators are turned back on.
                facade.GraphicsPaneMgr.RemoveAndUpdateGraphicsForObjects(model.theToy.GetViewModel(facade).Yield());
                facade.GraphicsPaneMgr.WaitForQueueToCatchUp();
                facade.Building.ComputeEngine.MarkDirty(model.theToy);

                facade.WaitForBuildingChangeQueueToCatchUp();

                foreach (var graphicsPane in panes)
                {
                    graphicsPane.EnableOperators = true;
                }

                facade.GraphicsPaneMgr.WaitForQueueToCatchUp();
            }

            // A single sweep is requested after all models have been processed.
            facade.RequestSweep(default);
        }

        private class CadModelPack
        {
            public CADModel theModel;
            public Toy theToy;
        }

        /// <summary>
        /// Returns null in EdgePoints mode when no edge point is available. Any mode not handled
        /// here returns a marker with no point set.
        /// </summary>
        public static LocationMarker GenerateCadMarker(
            ISupportMarkers selection, 
            CadExtractionMode extractionMode = CadExtractionMode.SurfacePoints, 
            LocationMarkerType markerType = LocationMarkerType.Alignment)
        {
            var locationController = new LocationMarker
            {
                ComponentSelection = selection,
                MarkerType = markerType
            };

            switch (extractionMode)
            {
                case CadExtractionMode.SurfacePoints:
                    locationController.Pt = selection.SelectedPoint;
                    locationController.Normal = NVector3.Invalid;

                    if (selection.SelectedPointNormal.IsValid())
                    {
                        locationController.Normal = selection.SelectedPointNormal;
                    }

                    //Ensure the normal is valid
                    locationController.Normal = locationController.Normal.IsValid() ? locationController.Normal : new NVector3(0, 0, 1);
                    break;
                case CadExtractionMode.EdgePoints:
                    if ((selection as ICadComponentSelection)?.ComponentInfo.EdgePoint is not {} edgePoint)
                    {
                        return null;
                    }

                    locationController.Pt = edgePoint.EdgePoint.point;
                    locationController.Normal = edgePoint.EdgePoint.normal;
                    break;
                case CadExtractionMode.Centroid:
                    locationController.Pt = selection.SelectedPoint;
                    // Centroid mode ignores the surface normal and always uses +Z.
                    locationController.Normal = new NVector3(0, 0, 1);
                    break;
            }

            return locationController;
        }    
    }
}
