/*
 * Offers an action that applies a settings profile to a colorized output. It is listed for a
 * selection of computable toys that prescribe a colorizer or position-error output. When run, it
 * chains a prompt step that picks the colorized target into a step that creates a
 * PlaySetSettingsProfile play toy with that target. Both steps share one ToyHolder, so the first
 * step's choice is what the second step receives. A static helper finds the working colorizer
 * settings view model behind a toy's prescribed child for a given role.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddPlaySetSettingsProfileUserAction : UserAction
    {
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> a, List<IToyViewModel> toyVms, List<Toy> ____)
        {
            // All returns true for an empty list, so an empty selection still gets the action.
            // Otherwise each view model must be IComputable and must list at least one of the
            // three prescribed outputs; any other view model makes the whole test false.
            if (toyVms.All(tvm =>
            {
                if (tvm is IComputable c) return c.GetPrescribedOutputs().Any(o => o is PrescribedChild.MasterColorizer or PrescribedChild.DeviationColorizer or PrescribedChild.HbfPositionError);
                return false;
            }))
            {
                actionList.Add(new AddPlaySetSettingsProfileUserAction(facade));
            }
        }
        public AddPlaySetSettingsProfileUserAction(IFacade facade, Toy parent=null) : base(facade)
        {
            
        }

        protected override async Task OnExecute()
        {
            // This holder is written by selectColorizedTarget and read by createPlayToy, and the
            // step order in the workflow list below keeps that sequence.
            ToyHolder<MetrologyBuildingToy> colorizedTargetToyHolder = new ToyHolder<MetrologyBuildingToy>();
            SelectColorizedOutputStep selectColorizedTarget = new SelectColorizedOutputStep(Facade, colorizedTargetToyHolder, Strings.Select_Colorizable_Target);
            CreatePlayToyWithDataStep<PlaySetSettingsProfile, MetrologyBuildingToy> createPlayToy = new CreatePlayToyWithDataStep<PlaySetSettingsProfile, MetrologyBuildingToy>(Facade, colorizedTargetToyHolder,Strings.Apply_Profile_to_Colorizable_Target);

            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, new List<IPromptStep>() {  selectColorizedTarget, createPlayToy }, () => string.Format(Strings.Add_0_Action, Strings.Select_Colorizable_Target)));
        }

        /// <summary>
        /// Returns null at each dead end: the view model has no toy, the toy has no child for the
        /// role, the child is of an unhandled type, or its view model does not expose working
        /// colorizer settings of this type.
        /// </summary>
        public static WorkingColorizerSettingsViewModel GetAllColorizerSettingsViewModelsByRole(IToyViewModel colorizedToyVm, IFacade facade, PrescribedChild role)
        {
            Toy toy = colorizedToyVm.GetToy();
            if (toy == null)
                return null;
            var toyByRole = toy.GetPrescribedChildsToy(role);
            if (toyByRole == null)
                return null;

            switch (toyByRole)
            {
                // For a vector group child only three roles get through; any other role returns
                // null even if the child exists.
                case VectorGroupToy vgt:
                    switch (role)
                    {
                        case PrescribedChild.MasterColorizer:
                            return (vgt.GetViewModel(facade) as IProvideValuesForColorizedOutputVm)
                                ?.WorkingColorizerSettingsVm as WorkingColorizerSettingsViewModel;
                        case PrescribedChild.DeviationVectorColorizer:
                            return (vgt.GetViewModel(facade) as IProvideValuesForColorizedOutputVm)
                                ?.WorkingColorizerSettingsVm as WorkingColorizerSettingsViewModel;
                        case PrescribedChild.HbfPositionErrorColorizer:
                            return (vgt.GetViewModel(facade) as IProvideValuesForColorizedOutputVm)
                                ?.WorkingColorizerSettingsVm as WorkingColorizerSettingsViewModel;
                        default:
                            return null;
                    }
                case Cloud c:
                    return (c.GetViewModel(facade) as IProvideValuesForColorizedOutputVm)
                        ?.WorkingColorizerSettingsVm as WorkingColorizerSettingsViewModel;
                // Unlike the other cases this one uses ?. on the matched node, although a type
                // pattern never matches null.
                case Node n:
                    return (n?.GetViewModel(facade) as IProvideValuesForColorizedOutputVm)
                        ?.WorkingColorizerSettingsVm as WorkingColorizerSettingsViewModel;
                case MeshToy m:
                    return (m.GetViewModel(facade) as IProvideValuesForColorizedOutputVm)
                        ?.WorkingColorizerSettingsVm as WorkingColorizerSettingsViewModel;
                default:
                    return null;
            }
        }

        public override string MenuTitle => Strings.Apply_Profile_to_Colorizable_Target;
        public override int Priority => 952;
    }
}
