/*
 * Shows a finished scan pass's points as a cross-marker point cloud, but only while the pass is
 * graphically selected. The cloud is rebuilt when the sum of the filter and volume revisions
 * differs from LastUpdateState, or when no cloud exists. Passes above MAX_POINTS_TO_RENDER are
 * thinned to about that many evenly spaced points. All of the work happens under an upgradeable
 * read lock on the toy, released when the method exits.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Media.Media3D;
using GARSALIA.Core;
using GARSALIA.CAD;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using GARSALIA.Instruments;
using GARSALIA.Logging;
using Prism.Events;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Settings;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet; 

[DefaultTranslator]
class ScanPassToyViewModelTranslator : ToyViewModelTranslator
{
	
	/// <summary>
	/// Cap of 500,000 points; larger passes are decimated.
	/// </summary>
	const int MAX_POINTS_TO_RENDER = 500 * 1000;
	
	private class LastUpdateState {
		/// <summary>
		/// Starting at int.MinValue makes the first comparison rebuild the cloud.
		/// </summary>
		public int Revision = int.MinValue;
	}
	
	public override Type GetSupportedType()
    {
        return typeof(ScanPassToyViewModel);
    }

	public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
	{
		var vm = (ScanPassToyViewModel)obj;
		var scanPassToy = vm.Toy;
		
        //First, let's see if we're even supposed to be displayed

        if (!scanPassToy.DoneMeasuring) return;
		IGraphicsPointCloud pointGfx = (IGraphicsPointCloud) gfxSet.GetEntity();

		if (!vm.IsGraphicallySelected) {
			if (pointGfx != null) {
				pointGfx.Remove();
				gfxSet.Clear();
			}
			return;
		}

		LastUpdateState ls = gfxSet.GetOrCreateObject(() => new LastUpdateState());
		
		List<NVector3> toCleanup = null;
		using var lk = new ScopedUpgradeableReadLock(scanPassToy.GetLockObject()); 
		// The revision key is a sum; for example, filter 3 plus volume 2 gives 5.
		int newRevision = scanPassToy.FilterRevision + scanPassToy.VolumeRevision;
		if ((ls.Revision != newRevision) || pointGfx == null) {
			//clear and recreate everything if needed
			if (pointGfx == null) {
				pointGfx = (IGraphicsPointCloud)gfxSet.GetOrCreateEntity(gPro.AddPointCloud);
				pointGfx.PerfMode = CloudPerformanceMode.Performance;
				pointGfx.PointMarker = CloudPointMarkerType.Cross;
				pointGfx.PointSizeUnits = CloudPointSizeUnits.Pixel;
				pointGfx.PointSize = 3;
				pointGfx.HitTestable = false;
				pointGfx.Selected = true;
			}
			else {
				// Reuses the existing cloud and empties it, so its display settings are kept.
				pointGfx.Clear();
			}
		
			int temp;
			var dat = scanPassToy.GetDataFromIndex(0, out temp);
			// Returns without storing the revision, so the next update tries again.
			if (dat == null)
				return;

			// Counts filtered points when filtered data is expected, otherwise raw points.
			int initialCount = scanPassToy.ShouldHaveFilteredData ? scanPassToy.PointCount : scanPassToy.RawPointCount;
			if (initialCount <= MAX_POINTS_TO_RENDER) {
				foreach (var chunk in dat) {
					if (chunk == null)
						continue;
					pointGfx.Add(chunk.Points);
				}
				ls.Revision = newRevision;
			}
			else {
				// The factor is the step between kept points; for example, 1,200,000 / 500,000 =
				// 2.4.
				double desiredRenderFactor = initialCount / (double)MAX_POINTS_TO_RENDER;
				toCleanup = new List<NVector3>((int)(initialCount / desiredRenderFactor));
				int lastNVec3IndexRendered = 0;
				int pointsRendered = 0;
				foreach (var chunk in dat) {
					if (chunk == null)
						continue;
					// Each kept point advances the index by the growth of (int)(kept × factor).
					// With a factor of 2.4 this keeps indices 0, 2, 4, 7, and so on.
					while (lastNVec3IndexRendered < chunk.Points.Count) {
						toCleanup.Add(chunk.Points[lastNVec3IndexRendered]);
						int newPointsRendered = (int)(toCleanup.Count * desiredRenderFactor);
						int newPointsToRender = newPointsRendered - pointsRendered;
						pointsRendered = newPointsRendered;
						lastNVec3IndexRendered += newPointsToRender;
					}
					// Carries any overshoot past this chunk into an offset inside the next chunk,
					// so the spacing continues across chunk boundaries.
					lastNVec3IndexRendered -= chunk.Points.Count;
				}
			}
		}
		
		scanPassToy.OffloadIfNecessary();
		pointGfx.Frame = scanPassToy.Transform;
		// Decimated points are added in one call after the lock-protected walk, and only then is
		// the revision stored.
		if (toCleanup != null) {
			pointGfx.Add(toCleanup);
			ls.Revision = newRevision;
		}


        pointGfx.Update();

        return;
    }

	/// <summary>
	/// When the deemphasis override is on, the cloud is drawn in opaque grey.
	/// </summary>
	protected override void DeemphasizeGraphicsEntity(IGraphicsEntity gfx, bool forPrompting) {
		if (TranslatorSet.IsDeemphasizedOverride == false)
			return;
		gfx.DisplayColor = Color.FromArgb(255, 100, 100, 100);
	}
}
