/*
 * Draws a regional-value callout as a leader line at the view model's anchor, plus an optional
 * translucent sphere marking the region around the toy's location. Both entities are kept in the
 * set under fixed ids and created on first need. When the callout is hidden or its anchor is
 * invalid, both are removed and the method returns. The line's window attach point is recomputed
 * from the pane's actual size on every update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.UI;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet; 

[DefaultTranslator]
class RegionalValueCalloutToyViewModelTranslator : CalloutToyViewModelBaseTranslator
{

    private enum EntityIDCallout {
        /// <summary>
        /// Ids start at 300, so AnchorSphere is 301.
        /// </summary>
        LeaderLine = 300,
        AnchorSphere

    }
	/// <summary>
	/// Updates the leader line and, if requested, the region sphere of the callout.
	/// </summary>
    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
	{
		// The `as` cast means other object types, or a view model without a regional toy, return
		// without touching any graphics.
		var vm = obj as CalloutRegionalValueToyViewModel;
		var regionalToy = vm?.RegionalToy;
		if (regionalToy == null)
			return;
		
		//get graphics entities
		IGraphicsCalloutLeaderLine leaderLine = (IGraphicsCalloutLeaderLine) gfxSet.GetEntity((int) EntityIDCallout.LeaderLine);
        IGraphicsSphere sphere = (IGraphicsSphere) gfxSet.GetEntity((int) EntityIDCallout.AnchorSphere);

		
		//get anchor
		bool delete = false;
		NVector3 anchor = NVector3.Invalid;
		if (!vm.IsVisible) {
			delete = true;
		}
		else {
			anchor = vm.GetAnchor();
			if (!anchor.IsValid())
				delete = true;
		}
		if (delete) {
			if (leaderLine != null) {
				// Deselected before removal so the removed line does not stay marked selected.
				leaderLine.Selected = false;
				leaderLine.Remove();
			}
			if (sphere != null) {
				sphere.Remove();
			}
			return;
		}
		
		//Get gfx settings (i.e. selection highlighting) and set them
		if (leaderLine == null) {
			// Created once and kept out of hit testing; only colour, selection, frame and attach
			// point are refreshed afterwards.
			leaderLine = (IGraphicsCalloutLeaderLine)gfxSet.GetOrCreateEntity((int)EntityIDCallout.LeaderLine, gPro.AddCalloutLeaderLine);
			leaderLine.HitTestable = false;
			leaderLine.UserData = vm;
		}
		leaderLine.DisplayColor = GraphicsTranslatorSetBase.PrimaryForegroundColor;
		leaderLine.Selected = vm.IsGraphicallySelected;
		leaderLine.Highlighted = vm.IsGraphicallyHighlighted;

		
		// The frame is a pure translation to the anchor point.
		NTransform worldSpaceTrans = new NTransform(anchor);
		leaderLine.Frame = worldSpaceTrans;

		var size = IoC.GetInstance<IBorderHelper>().GetActualSize(TranslatorSet.Pane.AttachPoint);
		// A NaN or infinite pane size is replaced by 0 before computing the attach point.
		var w = size.Width.IsNaNOrInfinity() ? 0 : size.Width;
		var h = size.Height.IsNaNOrInfinity() ? 0 : size.Height;
		
		
		leaderLine.WindowAttachPoint = GetAttachPointInWindowCoords(vm, w, h);
		
		leaderLine.Update();

		if (vm.ShowRegion) {
			if (sphere == null) {
				sphere = (IGraphicsSphere) gfxSet.GetOrCreateEntity((int) EntityIDCallout.AnchorSphere, gPro.AddSphere);
				sphere.HitTestable = false;
			}
			// Alpha 50 of 255 keeps the region sphere mostly transparent over the model.
			sphere.DisplayColor = Color.FromArgb(50, vm.ErrorColorMag.BuildingValue);
            sphere.Frame = new NTransform(regionalToy.LocationPoint);
            sphere.Radius = regionalToy.RegionRadius;
            sphere.Update();
		}
		else {
			// Turning ShowRegion off removes the sphere, if one exists.
			sphere?.Remove();
		}
	}

	public override Type GetSupportedType()
	{
		return typeof(CalloutRegionalValueToyViewModel);
	}
}
