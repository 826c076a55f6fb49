/*
 * Moves the custom anchor of drawing callouts to one shared position as an undoable command,
 * working on drawing callout view models. The dictionary first maps every callout to the target.
 * Do swaps each callout's old anchor into it and applies the target, after which Undo and Redo
 * perform the same swap and must alternate. Each change is followed by SetAnchors(true) on the
 * view model rather than a scene update request. A static check also requires the callouts to
 * share target options and the same graphical view before they are moved together.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class RepositionDrawingCalloutAnchorCommand : CommandBase
    {
        private readonly Dictionary<DrawingCallout, NVector3> _calloutsAndAnchorPositions; // where keys are callouts being modified to have anchors repositioned

        public static bool CanExecute(IEnumerable<DrawingCallout> toys)
        {
            return InnerCanExecuteException(toys) == null;
        }

        private static Exception InnerCanExecuteException(IEnumerable<DrawingCallout> toys)
        {
            // One locked callout blocks all of them; an empty set passes.
            if (!toys.Any(t => t.Locked)) return null;

            return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
        }

        public override Exception CanExecuteException => InnerCanExecuteException(_calloutsAndAnchorPositions.Keys);


        public RepositionDrawingCalloutAnchorCommand(IFacade facade, IEnumerable<DrawingCallout> calloutsToAdjust,
            NVector3 newAnchorPosition) : base(facade)
        {
            // Duplicate callouts make ToDictionary throw, so each callout appears once.
            _calloutsAndAnchorPositions = calloutsToAdjust.ToDictionary(
                co => co,
                _ => newAnchorPosition); 
        } 

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }
        
            // All values still hold the target here; with no callouts, First throws.
            var newAnchorPosition = _calloutsAndAnchorPositions.Values.First();
            
            foreach (var callout in _calloutsAndAnchorPositions.Keys.ToList())
            {
                var calloutAsProvider = GetProvider(Facade, callout);

                // Stops at the first callout lacking a provider and reports failure through
                // LastResult; callouts handled earlier keep the new anchor.
                if (calloutAsProvider == null)
                {
                    LastResult = false;
                    return;
                }
                
                var pointedCalloutVm = DwgCalloutVm(Facade, callout);

                // The old anchor is saved before it is overwritten, so the first Undo has a
                // position to restore.
                _calloutsAndAnchorPositions[callout] = pointedCalloutVm.CustomAnchorPosition;
                
                pointedCalloutVm.CustomAnchorPosition = newAnchorPosition;

                pointedCalloutVm.SetAnchors(true);
            }
        }

        public override void Undo()
        {
            SwapAnchorInfoAndUpdateCallout();
        }
        
        public override void Redo()
        {
            SwapAnchorInfoAndUpdateCallout();
        }

        private void SwapAnchorInfoAndUpdateCallout()
        {
            foreach (var callout in _calloutsAndAnchorPositions.Keys.ToList())
            {
                var originalAnchorPosition = _calloutsAndAnchorPositions[callout];

                var pointedCalloutVm = DwgCalloutVm(Facade, callout);

                // storing
                _calloutsAndAnchorPositions[callout] = pointedCalloutVm.CustomAnchorPosition;
                
                pointedCalloutVm.CustomAnchorPosition = originalAnchorPosition;

                pointedCalloutVm.SetAnchors(true);
            }
        }

        private static ICalloutProvider GetProvider(IFacade facade, DrawingCallout co)
        {
            // The provider is found through the model callout behind the drawing callout, while
            // DwgCalloutVm looks up the drawing callout itself; the anchor is set on the second
            // view model.
            return facade.ViewModelManager.ViewModelForToy(co.GetCalloutToy().GetData()) as 
                ICalloutProvider;
        }
        
        private static DrawingCalloutToyViewModel DwgCalloutVm(IFacade facade, DrawingCallout co)
        {
            // Direct cast: throws if the view model found is not a DrawingCalloutToyViewModel.
            return (DrawingCalloutToyViewModel)facade.ViewModelManager.ViewModelForToy(co);
        }
        
        /// <summary>
        /// Passes only when every callout has a provider, every target option list matches the
        /// first one in content and count, and all callouts share the first callout's graphical
        /// view view model. For example, two callouts on the same view with options [A, B] and [B,
        /// A] pass, while the same options on different views fail. No callouts gives true.
        /// </summary>
        public static bool CanCalloutsBeRepositionedTogether(IFacade facade, IEnumerable<DrawingCallout> callouts)
        {
            List<ICalloutProvider> commonTargets = null;
            DrawingGraphicalBaseToyViewModel sharedGraphicalViewToy = null;

            foreach (var callout in callouts)
            {
                var calloutAsProvider = GetProvider(facade, callout);

                if (calloutAsProvider == null)
                {
                    return false;
                }
                
                var targetOptions = calloutAsProvider.CalloutInfo.TargetOptions();

                if (commonTargets is null)
                {
                    commonTargets = targetOptions;
                }
                else
                {
                    if (!targetOptions.All(commonTargets.Contains) || targetOptions.Count != commonTargets.Count)
                    {
                        return false;
                    }
                }
                
                // making sure that all graphical view toys are shared
                var graphicalViewToy = DwgCalloutVm(facade, callout).GraphicalViewToyViewModel;

                if (sharedGraphicalViewToy == null)
                {
                    sharedGraphicalViewToy = graphicalViewToy;
                }
                else
                {
                    if (sharedGraphicalViewToy != graphicalViewToy)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public override string Description { get; set; }
    }
}
