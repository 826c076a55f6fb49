/*
 * Renders a perimeter toy as one cylinder per edge of each additive and subtractive perimeter, all
 * stored in a single entity list of the set. A hidden or invalid toy has every entity removed and
 * the set cleared. Each edge's colour, alpha and radius come from the toy's settings combined with
 * its per-edge sub-shape info. Additive edges are pickable and carry a cylinder mesh as extracted
 * geometry; subtractive edges are not pickable and carry the info's minor-dimension rings. Both
 * perimeter collections are enumerated under the toy's lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic;
using GARSALIA.Fitting;
using GARSALIA.CAD;
using static UI.Settings.UiStaticSettings;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet; 

[DefaultTranslator]
class PerimeterToyViewModelTranslator : ToyViewModelTranslator {

    public override Type GetSupportedType() => typeof(PerimeterToyViewModel);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
        var vm = (PerimeterToyViewModel)obj;
        var perimToy = vm.Toy;

        //First, let's see if we're even supposed to be displayed

        if (!ShowAsVisible(vm) || !perimToy.Valid)
        {
            foreach (var gfx in gfxSet.GetAllEntities())
                gfx.Remove();

            gfxSet.Clear();
            return;
        }
        var gfxLines = gfxSet.GetOrAddEntityList(out bool hadExisting);
        if (!hadExisting)
        {
            foreach (var gfx in gfxLines)
                gfx.Remove();

            gfxLines.Clear();
        }
        
        // Holds the toy's lock for the whole enumeration of both perimeter collections.
        lock (perimToy.GetLockObject()) {
            foreach (var perim in perimToy.AdditivePerimeters) {
                DrawPerimeter(perimToy, perim, vm, true, gPro, gfxLines);
            }
            foreach (var perim in perimToy.SubtractivePerimeters) {
                DrawPerimeter(perimToy, perim, vm, false, gPro, gfxLines);
            }
        }

    }

    /// <summary>
    /// Each consecutive point pair becomes one cylinder, and a closed perimeter adds a
    /// last-to-first edge. Four points give 3 cylinders when open and 4 when closed. With fewer
    /// than two points the loop adds nothing.
    /// </summary>
    void DrawPerimeter(PerimeterToy perimToy, Perimeter perim, PerimeterToyViewModel vm,
        bool isAdditive, IGraphicsProvider gPro, List<IGraphicsEntity> gfxLines) {
        
		var points = perim.Points;
		for (var ii = 1; ii < points.Count ; ii++) { 
			var start = points[ii-1];
			var end = points[ii];
			// Local helper that captures the current start and end. It is called only with false,
			// so edges drawn in the loop get picking priority 2.
			void Act(bool isLast) {
				var plane = perim.OnPlane;
				var info = perimToy.GetSubShapeInfo(this, perim, start, end);
				
				var color = perimToy.IdealOverrideColor;
				// Colour precedence: the toy's override colour when valid, otherwise by major
				// axis. Z uses the z colour, X or XNegative the x colour, and any other side the y
				// colour.
				if (!color.IsValid) {
					if (info.MajorAxis == NBoxSide.Z) {
						color = zAxisColor;
					} else if (info.MajorAxis == NBoxSide.X || info.MajorAxis == NBoxSide.XNegative) {
						color = xAxisColor;
					} else {
						color = yAxisColor;
					}
				}
				
				
				// A quality colour, when present, replaces whichever colour was chosen above.
				if (info.QualityColor.HasValue)
					color = info.QualityColor.Value;
				
				Material mat = gPro.GetMaterial();
				// The alpha always comes from the sub-shape info, discarding the chosen colour's
				// own alpha.
				Color finalColor = Color.FromArgb(info.Alpha, color.R, color.G, color.B);


				// The base radius is scaled by ViewRatio; for example, 0.5 times a radius of 2
				// gives 1.
				var radius = info.ViewRatio * (isAdditive ? perimToy.Radius : perimToy.SubtractiveRadius);
				var cylinder = gPro.AddCylinder();
				gfxLines.Add(cylinder);
				
				cylinder.EndPointA = start;
				cylinder.EndPointB = end;
				cylinder.EndRadiusA = cylinder.EndRadiusB = radius;
				cylinder.DisplayColor = finalColor;
				// Subtractive edges wrap the view model in ShapeWithUserData instead of storing it
				// directly.
				cylinder.UserData = isAdditive ? vm : new ShapeWithUserData(vm, true);
				// The mesh is built for every edge but attached only to additive edges.
				BasicShapeData cad = GraphicsHelper.CreateCylinderMesh(start, end, radius,
					perimToy.SubShapeBetchTipResolution, perimToy.SubShapeSlicesAlongMajorDim,
					perimToy.SubShapeSlicesAcrossMajorDim, finalColor, false, false);
				
				if (isAdditive) {
					cylinder.ExtractedGeom = cad;
					cylinder.Pickable = true;
					cylinder.PickingPriority = isLast ? 3 : 2;
				}
				else {
					cylinder.ExtractedGeom = info.RingsAlongMinorDims;
					cylinder.Pickable = false;
				}

            }

            Act(false);
        }
        // Closing edge from the last point back to the first. It repeats the loop's steps but uses
        // picking priority 3.
        if (perim.IsClosed) {
            //Do last edge
            var start = points.Last();
            var end = points.First();
            var plane = perim.OnPlane;
            var info = perimToy.GetSubShapeInfo(this, perim, start, end);
            var color = perimToy.IdealOverrideColor;
            if (!color.IsValid) {
                if (info.MajorAxis == NBoxSide.Z) {
                    color = zAxisColor;
                }
                else if (info.MajorAxis == NBoxSide.X ||
                         info.MajorAxis == NBoxSide.XNegative) {
                    color = xAxisColor;
                }
                else {
                    color = yAxisColor;
                }
            }

            if (info.QualityColor.HasValue)
                color = info.QualityColor.Value;
				
            Color finalColor = Color.FromArgb(info.Alpha, color.R, color.G, color.B);


            var radius = info.ViewRatio * (isAdditive ? perimToy.Radius : perimToy.SubtractiveRadius);
            var cylinder = gPro.AddCylinder();
            gfxLines.Add(cylinder);
				
            cylinder.EndPointA = start;
            cylinder.EndPointB = end;
            cylinder.EndRadiusA = cylinder.EndRadiusB = radius;
            cylinder.DisplayColor = finalColor;
            cylinder.UserData = isAdditive ? vm : new ShapeWithUserData(vm, true);
            BasicShapeData cad = GraphicsHelper.CreateCylinderMesh(start, end, radius,
                perimToy.SubShapeBetchTipResolution, 
                perimToy.SubShapeSlicesAlongMajorDim,perimToy.SubShapeSlicesAcrossMajorDim, finalColor,
                false, false);
				
            if (isAdditive) {
                cylinder.ExtractedGeom = cad;
                cylinder.Pickable = true;
                cylinder.PickingPriority = 3;
            }
            else {
                cylinder.ExtractedGeom = info.RingsAlongMinorDims;
                cylinder.Pickable = false;
            }
        }
    }
    
}
