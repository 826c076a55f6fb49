/*
 * Lets the user pick perimeters and adds their shapes to an instrument's scan action. Several
 * objects can be selected at once, and a perimeter feature is resolved to its actual perimeter toy
 * before it is checked or used. On selection, the action first copies its parameters from the
 * same-named action in the live instrument's current probing profile. The additive perimeters of
 * each picked toy are then added using the instrument's transform and units, and the profile is
 * updated with the action. Confirming with no selection only pushes the action to the profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.Instruments;
using GARSALIA.Logging;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.BusinessLogic.Managers;

namespace UI.BusinessLogic.Prompting.Steps
{
    public class SelectPerimetersForInstrumentStep : SelectionStep
    {
        private readonly LiveInstrumentViewModel _liveInst;
        private readonly InstrumentAction _action;

        public SelectPerimetersForInstrumentStep(IFacade facade, 
            LiveInstrumentViewModel liveInst, InstrumentAction action)
            : base(facade, () => PromptingStrings.Select_Perimeters)
        {
            _liveInst = liveInst;
            _action = action;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectPerimetersForInstrumentStep(Facade, _liveInst, _action);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => 
            SelectionManager.SelectionModes.Object;

        public override bool AllowMultipleSelection => true;

        protected override bool IsSelectable(Toy toy)
        {
            if (toy is PerimeterFeature perim)
            {
                // A feature counts as selectable only when its actual is a PerimeterToy.
                toy = perim.GetActual();
            }

            return toy is PerimeterToy;
        }
        
        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // No picks: the action is pushed to the profile as it stands.
            _liveInst?.LiveInstrument.UpdateProbingProfile(_action);
            return null;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Looked up by name. A missing profile or action leaves _action's parameters
            // unchanged.
            var actualPointAction = _liveInst.LiveInstrument.CurrentProbingProfiles?.GetActionByName(_action.name);
            if (actualPointAction != null)
            {
                _action.SetParametersEqualTo(actualPointAction);
            }

            var instrTrans = _liveInst.InstrumentToy.InstTrans;
            var instUnits = _liveInst.InstUnits;
            foreach (var obj in selectedObjects)
            {
                // AllowedSelectionModes is Object only, so each selection is treated as a toy view
                // model.
                var toy = ((IToyViewModel)obj).GetToy();
                if (toy is PerimeterFeature perim)
                {
                    toy = perim.GetActual();
                }

                if (toy is PerimeterToy selectedPerimeterToy)
                {
                    // These are being added to the selected scan action.
                    var perims = selectedPerimeterToy.AdditivePerimeters.ToList();
                    // A perimeter toy with no additive perimeters contributes nothing.
                    if (perims.Any())
                    {                        
                        GARSALIA.Instruments.AddPointsToScanActionHelper.AddPerimetersByType(_action, perims, instrTrans, instUnits);
                    }
                }
            }

            // The profile is updated once, after all picks have been added.
            _liveInst?.LiveInstrument.UpdateProbingProfile(_action);
            return null;
        }
    }
}
