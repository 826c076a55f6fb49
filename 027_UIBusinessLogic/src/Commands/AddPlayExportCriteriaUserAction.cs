/*
 * Offers a user action that builds an export-criteria play toy from the selected toys. It does so
 * by filling in the hooks its generic input-bucket base class calls: which toys qualify as inputs,
 * the command that creates the toy from a selection, the prompt step for picking targets, the menu
 * label and the command type logged for scripts.
 */
using System;
using GARSALIA.Data.Framework;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Models.QDAS;
using UI.BusinessLogic.Prompting;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddPlayExportCriteriaUserAction : AddPlayInputBucketUserAction<GARSALIA.Data.Metrology.Play_Toys.PlayExportCriteria>
    {
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> a, List<IToyViewModel> toyVms, List<Toy> ____)
        {
            // Adds the action once if at least one selected toy view model is exportable, so an
            // empty selection adds nothing.
            if (toyVms.Any(ExportableThingsFactory.IsThingExportable))
            {
                actionList.Add(new AddPlayExportCriteriaUserAction(facade, fromSelection: true, menuName: null));
            }
        }
        public AddPlayExportCriteriaUserAction(IFacade facade, Func<string> menuName = null, bool fromSelection = true, Toy parent=null) : base(facade, menuName, fromSelection, parent)
        {
        }
        /// <summary>
        /// A toy qualifies as input only when its view model implements ICriteria; a null view
        /// model fails this type test too.
        /// </summary>
        protected override bool CanBeInputForPlayToy(Toy toy)
        {
            return Facade.ViewModelManager.ViewModelForToy(toy) is ICriteria;
        }

        protected override ICommandBase CommandFromSelection(List<Toy> selectedToys)
        {
            // Passes the base class's TargetParent and IndexToAdd through, so the new toy is
            // placed where the base class decided.
            return new AddInputsToNewPlayExportCriteriaToyCommand(Facade, selectedToys, TargetParent, IndexToAdd);
        }

        protected override SelectTargetsForPlayInputBucketStep<GARSALIA.Data.Metrology.Play_Toys.PlayExportCriteria> GetSelectTargetsStep(IFacade facade, ToyHolder<GARSALIA.Data.Metrology.Play_Toys.PlayExportCriteria> holder)
        {
            return new SelectTargetsForPlayExportCriteriaStep(facade, holder);
        }
        protected override string PlayToyLabel => Strings.Export_Criteria_To_Csv;

        protected override Type LogSingleCommandToScriptRecorder => typeof(AddPlayToyCommand<GARSALIA.Data.Metrology.Play_Toys.PlayExportCriteria>);
    }
}
