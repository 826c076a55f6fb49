/*
 * Moves the custom anchor point of one or more callouts to a shared position as an undoable
 * command. The dictionary starts by mapping each callout to the target position. Do reads that
 * target, then replaces each entry with the callout view model's old anchor while applying the new
 * one. From then on the dictionary holds the positions not currently shown, so Undo and Redo
 * perform the same swap and must alternate. Static helpers let callers check locking, shared
 * target options and whether an anchor can move before they build the command.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class RepositionCalloutAnchorCommand : CommandBase
    {
        private readonly Dictionary<CalloutToy, NVector3> _calloutsAndAnchorPositions; // where keys are callouts being modified to have anchors repositioned

        public static bool CanExecute(IEnumerable<CalloutToy> toys)
        {
            return InnerCanExecuteException(toys) == null;
        }

        /// <summary>
        /// Any locked callout blocks the whole command; an empty set yields no exception.
        /// </summary>
        private static Exception InnerCanExecuteException(IEnumerable<CalloutToy> toys)
        {
            if (!toys.Any(t => t.Locked)) return null;

            return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
        }

        /// <summary>
        /// Re-evaluated on every read, so a callout locked after construction also blocks Do.
        /// </summary>
        public override Exception CanExecuteException => InnerCanExecuteException(_calloutsAndAnchorPositions.Keys);


        public RepositionCalloutAnchorCommand(IFacade facade, IEnumerable<CalloutToy> calloutsToAdjust,
            NVector3 newAnchorPosition) : base(facade)
        {
            // ToDictionary throws on a callout listed twice, so each callout appears once.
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
        
            // At this point every value is still the same target; with no callouts, First throws.
            var newAnchorPosition = _calloutsAndAnchorPositions.Values.First();
            
            foreach (var callout in _calloutsAndAnchorPositions.Keys.ToList())
            {
                var calloutAsProvider = GetProvider(Facade, callout);

                // Stops at the first callout without a provider: LastResult is set to false and no
                // scene update is requested, while callouts handled before it already carry the
                // new anchor.
                if (calloutAsProvider == null)
                {
                    LastResult = false;
                    return;
                }
                
                // The provider comes from the view model of the callout's data, while the anchor
                // lives on the view model of the callout toy itself; this cast throws if that view
                // model is not a PointReducibleCalloutViewModel.
                var pointedCalloutVm = (PointReducibleCalloutViewModel)Facade.ViewModelManager.ViewModelForToy(callout);

                // The old anchor is stored before the new one is set, so the first Undo has a
                // position to swap back.
                _calloutsAndAnchorPositions[callout] = pointedCalloutVm.CustomAnchorPosition; 
                pointedCalloutVm.CustomAnchorPosition = newAnchorPosition;
            }
           
            Facade.GraphicsPaneMgr.RequestSceneUpdate();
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
            // ToList takes the keys before the loop writes to the dictionary.
            foreach (var callout in _calloutsAndAnchorPositions.Keys.ToList())
            {
                var originalAnchorPosition = _calloutsAndAnchorPositions[callout];

                var pointedCalloutVm = (PointReducibleCalloutViewModel)Facade.ViewModelManager.ViewModelForToy(callout);

                // storing
                _calloutsAndAnchorPositions[callout] = pointedCalloutVm.CustomAnchorPosition; 
                
                //setting
                pointedCalloutVm.CustomAnchorPosition = originalAnchorPosition;
            }
            
            Facade.GraphicsPaneMgr.RequestSceneUpdate();
        }

        private static ICalloutProvider GetProvider(IFacade facade, CalloutToy co)
        {
            return (facade.ViewModelManager.ViewModelForToy(co.GetData())) as ICalloutProvider;
        }

        /// <summary>
        /// The first callout's target options become the reference, and each later list must
        /// contain only reference items and have the same count. For example [A, B] followed by [B,
        /// A] passes, while [A, B] followed by [A, C] or by [A] fails. No callouts gives true, and
        /// any callout without a provider gives false.
        /// </summary>
        public static bool DoCalloutsHaveCommonTargetOptions(IFacade facade, IEnumerable<CalloutToy> callouts)
        {
            List<ICalloutProvider> commonTargets = null;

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
            }
            
            return true;
        }
        
        /// <summary>
        /// False when the callout's data has no callout-provider view model; otherwise the
        /// provider's CalloutInfo decides.
        /// </summary>
        public static bool CanAnchorBePositionedOnCallout(IFacade facade, CalloutToy callout)
        {
            var asProvider = GetProvider(facade, callout);             
            
            if (asProvider == null)
            {
                return false;
            }
            
            return asProvider.CalloutInfo.CanAnchorPointBeRepositioned;
        }

        public override string Description { get; set; }
    }
}
