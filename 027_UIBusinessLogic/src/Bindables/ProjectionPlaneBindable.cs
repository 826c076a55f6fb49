/*
 * Drives the projection-plane property for a selection of one or more constructions: whether it
 * shows, the button that starts picking a plane, the current plane's name and icon, and a command
 * that removes the plane. The current plane comes from Toys.Define over each construction's single
 * input plane and is recomputed on every read. Clicking the button starts a prompt workflow with a
 * select step and a remove step. Removing through DeleteProjectionPlane runs
 * SetProjectionPlaneCommand with a null plane at once. ProcessorRefresh raises change
 * notifications for the derived properties after the base refresh.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{ 
    public class ProjectionPlaneBindable : RefreshableVmBase, IProjectionPlaneBindable
    {
        private readonly IFacade _facade;
        private ButtonValue _selectProjectionPlane;
        private DelegateCommand _deleteProjectionPlane;
        /// <summary>
        /// ToList copies the passed sequence into a new list, so later changes to that sequence
        /// don't show here.
        /// </summary>
        public List<Construction> Toys { get; }

        public ProjectionPlaneBindable(IFacade facade, IEnumerable<Construction> toys)
        {
            _facade = facade;
            Toys = toys.ToList();
        }

        public bool IsVisible
        {
            get
            {
                // Judges each construction by its actual behavior, not its stored one.
                var actBehaviors = Toys.Select(constr => constr.GetActualBehavior()).ToList();

                // A single construction whose behavior lacks ISingleInputPlanable hides the
                // property for the whole selection.
                if (actBehaviors.Any(beh => beh is not ISingleInputPlanable))
                    return false;

                // Visible only when every behavior evaluates to one of the listed methods. An
                // empty selection passes both checks and is shown.
                if (actBehaviors.All(beh => beh.EvaluatesToMethod(ConstructionMethod.Plane)
                                            || beh.EvaluatesToMethod(ConstructionMethod.FitToPoints)
                                            || beh.EvaluatesToMethod(ConstructionMethod.FreeVector)
                                            || beh.EvaluatesToMethod(ConstructionMethod.LineSegment)
                                            || beh.EvaluatesToMethod(ConstructionMethod.SinglePointCircle)
                                            || beh.EvaluatesToMethod(ConstructionMethod.Slice)
                                            || beh.EvaluatesToMethod(ConstructionMethod.Profile)
                                            || beh.EvaluatesToMethod(ConstructionMethod.LengthVector)
                                        ))
                    return true;

                return false;
            
            }
        }
        
        [Property(Group.None, true, 1000, labelResource: "CapsuleLabelLeft",
            compositeGroup: CompositeGroup.None, Order = 50)]
        public IButtonValue? SelectProjectionPlane
        {
            get
            {
                if (_selectProjectionPlane == null)
                {
                    // The button's own label is the plane name, or a placeholder, from
                    // ProjectionPlaneNameForPropertiesPanel.
                    _selectProjectionPlane = new ButtonValue(
                        labelFunc: () => Strings.ProjectionPlane,
                        buttonLabelFunc: () => ProjectionPlaneNameForPropertiesPanel.BindableText)
                    {
                        OnUserClicked = () =>
                        {
                            // The click only starts the prompt workflow and returns null.
                            _facade.PromptingManager.BeginPrompt(GetProjectionPlanePrompt());
                            return null;
                        },
                        VisibilityCheck = () => IsVisible,
                        EnabledCheck = () =>
                        {
                            // Any locked construction disables the button. So does any
                            // single-point circle whose stored Behavior settings use the nominal
                            // circle as its projection plane.
                            if (Toys.Any(t => t.Locked))
                                return false;
                            var stgs = Toys.Where(t => t.Behavior.EvaluatesToMethod(ConstructionMethod.SinglePointCircle))
                                .Select(t => t.Behavior.Settings).Cast<CircleBehaviorSettings>().ToList();
                            return stgs.All(stg => !stg.UseNominalCircleForSinglePointCircleProjectionPlane);
                        },
                        Data = () => Toys,
                    };
                }

                return _selectProjectionPlane;
            }
        }

        /// <summary>
        /// Null when there is no plane or when the view model manager returns no view model for it.
        /// </summary>
        public ITextValue? ProjectionPlaneName => _facade.ViewModelManager.ViewModelForToy(ProjectionPlane)?.Name;

        public ITextValue ProjectionPlaneNameForPropertiesPanel
        {
            get
            {
                // With more than one construction, a null ProjectionPlane, and at least one
                // construction that has a single input plane, the panel shows the multiple-values
                // watermark instead of none.
                if (Toys.Count > 1 && ProjectionPlane == null)
                {
                    if (Toys.Any(t => t.GetSingleInputPlane() != null))
                    {
                        return new TextValue(() => _facade, () => Strings.Pick, DisplayPropertyTooltip.None,
                            false)
                        {
                            DataSource = () => DisplayProperty.MultipleWatermark
                        };
                    }
                }

                // Otherwise shows the plane's name, or a placeholder that reads none.
                var retVal = ProjectionPlaneName ?? new TextValue(() => _facade, () => Strings.Pick,
                    DisplayPropertyTooltip.None,
                    false)
                {
                    DataSource = () => PropertyStrings._none_
                };

                return retVal;
            }
        }
        
        public string Label => PropertyStrings.Project_To;

        public string TooltipForMeasurementPanel
        {
            get
            {
                // The tooltip tells the user to click to assign a plane, or names the current
                // plane and tells them to click to change it.
                if (ProjectionPlaneName == null)
                    return PropertyStrings.Click_to_assign_a_projection_plane_;

                return string.Format(PropertyStrings.Projection_Plane___0___Click_to_change_,
                    ProjectionPlaneName.BindableText);
            }
        }
        
        /// <summary>
        /// Maps each construction to the toy of its single input plane, or null when it has none,
        /// and combines the results through Define.
        /// </summary>
        public Toy? ProjectionPlane => Toys.Define(t => t.GetSingleInputPlane()?.toy, false);

        public string ProjectionPlaneResource => ProjectionPlane != null
            ? "ProjectionPlaneIcon"
            : "NoProjectionPlaneIcon";
        
        /// <summary>
        /// Created once. It can run only while a plane is set, and ProcessorRefresh re-raises
        /// CanExecuteChanged so the button follows the data.
        /// </summary>
        public ICommand DeleteProjectionPlane => _deleteProjectionPlane ??= new DelegateCommand(RemoveProjectionPlane,
            () => ProjectionPlane != null);

        private void RemoveProjectionPlane()
        {
            // A null plane applied to every selected construction clears its projection plane.
            var com = new SetProjectionPlaneCommand(_facade, null, Toys);
            com.Run();
        }
        
        private PromptWorkflow GetProjectionPlanePrompt()
        {
            // Copies the button's data when the prompt begins, so both steps and the remove
            // command work on that same list.
            var data = SelectProjectionPlane.Data().OfType<Construction>().ToList();
            // The remove step's condition compares the current plane with the one captured here,
            // the plane that was set when the prompt began.
            var planeAtStart = ProjectionPlane;
            var steps = new List<IPromptStep>()
            {
                new SelectProjectionPlaneStep(_facade, () => data),
                new RemoveProjectionPlaneStep(_facade, () => ProjectionPlane == planeAtStart,
                    () => new SetProjectionPlaneCommand(_facade, null, data)),
            };
            return new PromptWorkflow(_facade, steps, () => Strings.Set_Projection_Plane);
        }

        public override void ProcessorRefresh()
        {
            // The base refresh runs first; then each derived property raises a change notification
            // so bindings re-read it.
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(ProjectionPlane));
            RaisePropertyChanged(nameof(TooltipForMeasurementPanel));
            RaisePropertyChanged(nameof(ProjectionPlaneName));
            RaisePropertyChanged(nameof(ProjectionPlaneNameForPropertiesPanel));
            RaisePropertyChanged(nameof(IsVisible));
            RaisePropertyChanged(nameof(ProjectionPlaneResource));
            // The null check is needed because the command exists only after DeleteProjectionPlane
            // has been read once.
            _deleteProjectionPlane?.RaiseCanExecuteChangedOnUi();
        }
    }
}
