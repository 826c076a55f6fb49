using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Graphics3D.ViewModels;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;

namespace UI.Graphics3D.GraphicsTranslators.GraphicsTranslatorSets.DefaultTranslatorSet
{
    /// <summary>
    /// This class contains the main code to translate ViewModel objects into the proper <see cref="IGraphicsEntity"/>.
    /// </summary>
    public class DefaultTranslatorSet : GraphicsTranslatorSetBase
    {
        private const int DimensionGraphicsEntityId = 999;

        private readonly GraphicsPaneViewModel _paneVm;

        public DefaultTranslatorSet(IGraphicsPaneViewModel paneVm, Type attrType) : base()
        {
            // The cast requires the concrete GraphicsPaneViewModel, and an invalid cast exception
            // is thrown for any other implementation.
            _paneVm = (GraphicsPaneViewModel)paneVm;
            this.FindAndAttachTranslatorsWithAttribute(attrType, paneVm);
        }

        public override event CameraChangedHandler CameraChanged;

        /// <summary>
        /// Handles callout placement after each scene update. It hides callouts that are off screen
        /// or not visible, and runs auto arrange when there is work to do.
        /// </summary>
        public override void OnSceneUpdate(bool cameraChanged)
        {
            if (cameraChanged)
            {
                CameraChanged?.Invoke();
            }

            GarsaliaThreadSafeHashSet<CalloutToyViewModelBase> callouts = ((GraphicSettings)_paneVm.GraphicSettings).Callouts;

            if (_paneVm.InDrawing || callouts.Any() is false)
            {
                return; //Callouts not currently supported in 2d/Drawing mode
            }

            var engine = _paneVm.LayoutEngine;

            List<CalloutToyViewModelBase> vms;
            // A camera change moves every anchor on screen, so all callouts are reprocessed.
            // Otherwise only dirty ones are.
            if (cameraChanged && _paneVm.ShowCallouts)
            {
                vms = callouts.ToList(); // callouts anchors will change on a camera change
            }
            else
            {
                vms = callouts.Where(vm => vm.Dirty).ToList(); // if the camera didnt change then the callouts are probably updated with new anchors
            }

            if (vms.Any() is false)
            {
                return;
            }


            // With callouts turned off, every affected callout is hidden and cleaned, and layout
            // is skipped.
            if (_paneVm.ShowCallouts is false)
            {
                vms.ForEach(co =>
                {
                    co.IsVisible = false;
                    co.Dirty = false;
                });
                _paneVm.GraphicsPane.UpdateGraphicsForObjects(vms, DimensionGraphicsEntityId);
                return;
            }

            List<CalloutToyViewModelBase> vmsWithLocations = new List<CalloutToyViewModelBase>();

            // The loop iterates backwards so RemoveAt does not shift indices that are still to be
            // visited.
            for (int idx = vms.Count - 1; idx >= 0; idx--)
            {
                CalloutToyViewModelBase vm = vms[idx];


                vm.Dirty = false;

                // A callout that is already hidden is dropped from the update list. One that is
                // currently shown stays in the list so its graphics get turned off.
                if (vm.VisibilityState is not VisibilityState.Visible)
                {
                    if (vm.IsVisible)
                    {
                        vm.IsVisible = false;

                    }
                    else
                    {
                        vms.RemoveAt(idx);
                    }
                    continue;
                }

                var threeDPos = vm.GetAnchor();

                if (threeDPos.IsValid() is false)
                {
                    if (vm.IsVisible)
                    {
                        vm.IsVisible = false;
                    }
                    else
                    {
                        vms.RemoveAt(idx);
                    }
                    continue;
                }

                if (vm is CalloutRegionalValueToyViewModel rvVM)
                {

                    //if a callout has an associated ID to a target point/circle on our model we need to check that it is visible to this user
                    IToyViewModel? tVM = rvVM.RegionalToy.GetData().GetViewModel(vm.Facade);
                    // A regional-value callout is hidden when its target toy has no view model or
                    // that view model is not visible.
                    if (tVM?.VisibilityState is not VisibilityState.Visible)
                    {
                        if (vm.IsVisible)
                        {
                            vm.IsVisible = false;
                            continue;
                        }
                        else
                        {
                            vms.RemoveAt(idx);
                            continue;
                        }
                    }
                }

                var pos = GfxDirect.ConvertWorldToWindow(threeDPos);

                // Anything outside the normalized window range of -1 to 1 on either axis is off
                // screen, so it is treated like an invisible callout.
                if (pos.x is > 1 or < -1 || pos.y is < -1 or > 1)
                {
                    if (vm.IsVisible)
                    {
                        vm.IsVisible = false;
                    }
                    else
                    {
                        vms.RemoveAt(idx);
                    }
                    continue;
                }

                // Without a layout engine, a callout is shown directly. With one, visibility is
                // decided by Compute.
                if (engine is null)
                {
                    vm.IsVisible = true;
                }
                else
                {
                    vmsWithLocations.Add(vm); // no layer updating in engine unless we have something to do
                }

                vm.Anchor = pos;
            }


            // engine.IsLayoutUpdateNeeded(_paneVm.AutoArrangeRegion) is intended to check for hidden or disabled graphics
            //the engine cost can be significant so if nothing needs to updated we shouldnt update the layout
            if (engine is not null && (vms.Any() || engine.IsLayoutUpdateNeeded(_paneVm.AutoArrangeRegion)))
            {
                var updateHash = callouts.Where(vm => vm.IsVisible).ToHashSet(); // grab all of the visible callouts
                
                updateHash.UnionWith(vmsWithLocations);
 
                var hidden = callouts.Where(vm => vm.HiddenByAutoArrange).ToList();

                // Previously auto-hidden callouts are reset and added to the layout pass, so they
                // can reappear if there is room.
                hidden.ForEach(vm => vm.HiddenByAutoArrange=false);
                
                updateHash.UnionWith(hidden); // resets so that auto arrange can animate more smoothly

                
                engine.Compute(updateHash, _paneVm.AutoArrangeRegion);

                // Callouts hidden in the loop are merged in after Compute, so their graphics are
                // also refreshed and disappear.
                updateHash.UnionWith(vms);
                _paneVm.GraphicsPane.UpdateGraphicsForObjects(updateHash, DimensionGraphicsEntityId); // updating all to assure hidden graphics disappear

                return;
            }

            _paneVm.GraphicsPane.UpdateGraphicsForObjects(vms, DimensionGraphicsEntityId); // in the case nothing changed but we still need to turn it off
        }
    }
}
