/*
 * Draws the cross-section cut's intersection curves as hit-testable polylines kept in one entity
 * list of the set. The polylines are rebuilt only when the toy's intersect revision level differs
 * from the one stored in LastUpdateState, or when the list is empty. Colour and highlight are
 * reapplied to every polyline on each visible update. Hiding the toy or its curves removes and
 * clears all polylines, so the next visible update rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Media.Media3D;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic;
using System.Windows.Threading;
using GARSALIA.Fitting;
using GARSALIA.CAD;
using Prism.Events;
using static UI.Settings.UiStaticSettings;
using UI.Localization;
using GARSALIA.Geometry;
using UI.Settings;
using System.Windows;
using UI.Interfaces.Data;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet; 

[DefaultTranslator]
class CrossSectionCutToyViewModelTranslator : ToyViewModelTranslator {
	
	private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(CrossSectionCutToyViewModelTranslator));

	private class LastUpdateState {
		/// <summary>
		/// Starts at -1; together with the empty-list check, this makes the first visible update
		/// build the curves.
		/// </summary>
		public long IntersectCurvesRevisionLevel = -1;
	}
	
	public override Type GetSupportedType() {
		return typeof(CrossSectionCutToyViewModel);
	}

	public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro,
		GraphicsEntitySet gfxSet) {
		CrossSectionCutToyViewModel vm = (CrossSectionCutToyViewModel)obj;
		CrossSectionCutToy crossSectionCutToy = vm.Toy;

		List<IGraphicsEntity> curveGfxList = gfxSet.GetOrAddEntityList();

		if (!ShowAsVisible(vm) || !vm.ShowCurves) {
			//Delete Curves and return
			curveGfxList.ForEach(curveGfx => curveGfx.Remove());
			// Clearing after Remove keeps detached entities out of the restyling loop at the end
			// of the method.
			curveGfxList.Clear();
			return;
		}
		
		LastUpdateState ls = gfxSet.GetOrCreateObject(() => new LastUpdateState());

		long intersectRevisionLevel = crossSectionCutToy.PlaneModelIntersectResultsRevisionLevel;
		
		// Rebuilds when the stored revision is stale, for example stored 4 against a current 5. An
		// empty list also forces the rebuild branch, so a toy with no curves enters it on every
		// call.
		if(ls.IntersectCurvesRevisionLevel != intersectRevisionLevel || !curveGfxList.HasElements()){
			
			curveGfxList.ForEach(curveGfx => curveGfx.Remove());
			curveGfxList.Clear();
			
			if (crossSectionCutToy.PlaneModelIntersectResults?.Curves?.HasElements() == true) {
				
				int ii = 0;
				foreach (var curve in crossSectionCutToy.PlaneModelIntersectResults.Curves) {
					var gfx = gPro.AddPolyLine();
					curveGfxList.Add(gfx);
					gfx.HitTestable = true;
					foreach (var pt in curve.Points)
						gfx.Points.Add(pt);
					gfx.ExtractedGeom = curve.ExtractedGeom;
					// UserIndex is the curve's position in Curves, which is what
					// SplineHighlightList is matched against below.
					gfx.UserIndex = ii++;
					gfx.UserData = vm;
				}
			}
			
			// Stored even when no curves were drawn, so an unchanged revision with an empty list
			// still re-enters only through the empty-list check.
			ls.IntersectCurvesRevisionLevel = intersectRevisionLevel; 
			
		}

		var info = GetBasicEntitySettings(crossSectionCutToy, vm);
		// Uses the reporting foreground colour while the pane is in drawing mode, and gray
		// otherwise.
		var colorToUse = PaneVm.InDrawing ? GraphicsTranslatorSetBase.ReportingForegroundColor : Color.Gray;
		
		
		foreach (var curveGfx in curveGfxList) {
			UpdateGfxFromInfo(curveGfx, in info, false, false, colorToUse);
			// ORs with the existing Highlighted value, so a highlight already set stays on and
			// listed curve indices are added.
			curveGfx.Highlighted = curveGfx.Highlighted || vm.SplineHighlightList?.Contains(curveGfx.UserIndex) == true;
			curveGfx.Update();
		}
	}

}
