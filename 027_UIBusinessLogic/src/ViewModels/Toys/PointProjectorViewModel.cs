/*
 * Shows a point projector construction with two prompt-driven input lists, one for the point
 * features to project and one for the targets, plus an editable maximum cloud point count. Both
 * lists read prescribed children of each projector's input bucket and share one step factory,
 * which orders the prompt as points first and then targets. The normal constructor sets everything
 * up through CommonInit. A deserialized instance runs CommonInit only when OnFacadeAssigned is
 * called, because the wrappers need the facade.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur]
public class PointProjectorViewModel : ConstructionToyViewModel
{
    #region Variable declarations, constructors
    private PromptInputsWrapper _referenceInputs;
    private IntValue _maxPointCount;

    public PointProjectorViewModel(Construction toy, IFacade facade) 
        : base(toy, facade)
    {
        CommonInit();
    }
    protected PointProjectorViewModel(BlurSerializer s) 
        : base(s) { }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        CommonInit();
    }

    private void CommonInit()
    {
        // The inputs wrapper reads the SELECTED_POINT_FEATURES child of each projector's bucket. A
        // projector without a bucket yields a null entry rather than throwing.
        InputsGroup.IsExpanded = true;

        //inputs
        _inputBucketsWrapper = new PromptInputsCloudEnabledWrapper(Facade,
            EnumerableYieldedToy,
            sourceData => sourceData.Cast<Construction>().Select(c => c.GetInputBucket()?.GetPrescribedChildsToy(PrescribedChild.SELECTED_POINT_FEATURES)),
            FirstAllowableStepsForSources,
            () => PropertyStrings.PointsFeaturesText,
            () => PropertyStrings.Input,
            _ => false,
            ValidatePromptWrapper);
        // The reference inputs wrapper reads the TARGET_BUCKET child the same way but uses the
        // prompting label for selecting targets.
        _referenceInputs = new PromptInputsWrapper(Facade,
            EnumerableYieldedToy,
            sourceData => sourceData.Cast<Construction>().Select(c => c.GetInputBucket()?.GetPrescribedChildsToy(PrescribedChild.TARGET_BUCKET)),
            FirstAllowableStepsForSources,
            () => PropertyStrings.Projection_Targets,
            () => PromptingStrings.Select_targets_to_project_to,
            ValidatePromptWrapper);

        // Reads and writes go through the behavior's settings object. The OnUserChanged lambda
        // refers to _maxPointCount, which is already assigned by the time a user edit invokes it,
        // and it sends BuildingValue as a SetPropertyOrFieldCommand on MaxCloudPointCount. Editing
        // is disabled while the toy is locked.
        _maxPointCount = new IntValue(() => Facade,
            () => PropertyStrings.Max_Point_Count,
            DisplayPropertyTooltip.None,
            false)
        {
            DataSource = () => TypedBehavior.PointProjectorBehaviorSettings.MaxCloudPointCount,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade,
                TypedBehavior.Settings,
                nameof(PointProjectorBehaviorSettings.MaxCloudPointCount),
                _maxPointCount.BuildingValue,
                Toy),
            EnabledCheck = () => !Toy.Locked
        };
    }

    /// <summary>
    /// The cast assumes the toy's behavior is a PointProjectorBehavior; any other behavior type
    /// throws InvalidCastException here.
    /// </summary>
    private PointProjectorBehavior TypedBehavior => (PointProjectorBehavior)Toy.Behavior;
    #endregion

    #region Display Properties
    [Property(Group.None, true, Group = Group.Inputs, Order = 11, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplate")]
    public PromptInputsWrapper ReferenceInputs => _referenceInputs;

    [Property(Group.None, true, 50, "TextEntryLabelLeft")]
    public IntValue MaxPointCount => _maxPointCount;

    public override string IconResource => "ProjectorIcon";

    public override CreateNominalBindable CreateNominalBindable => null;

    public MultiCriteriaButtonValue ShowCriteriaSet => null;

    public override IToyViewModel ActualToy => null;

    protected override string ConstructionMethodLabel => XamlStrings.Operation;
    protected override bool ActualConstructionMethodVisible => false;
    #endregion

    #region AffectedViewModels

    public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
    {
        base.OnViewModelCreatedWithinPrompt(promptIsActive);

        // The reference inputs are refreshed after the base handling, so the target list reflects
        // the prompt that created this view model.
        _referenceInputs.ProcessorRefresh();
    }

    #endregion

    #region Privates

    private System.Collections.Generic.IEnumerable<Toy> EnumerableYieldedToy()
        => Toy.Yield();

    /// <summary>
    /// Points first, then targets; the points step is skipped once every projector has points.
    /// </summary>
    private System.Collections.Generic.IEnumerable<IPromptStep> FirstAllowableStepsForSources(System.Collections.Generic.IEnumerable<Toy> sourceData)
    {
        // The projector list is materialized once, so both steps see the same projectors.
        var projectors = sourceData.Cast<Construction>().ToList();
        var steps = new List<IPromptStep> { new SelectPointProjectorTargetStep(Facade, () => projectors) };
        // A projector whose bucket or points child is missing counts as having no points. For
        // example, with two projectors where only one has points, All is false, and the steps run
        // points then targets; when both have points, only the target step remains.
        if (!projectors.All(c => c.GetInputBucket()?.GetPrescribedChildsToy(PrescribedChild.SELECTED_POINT_FEATURES)?.Children.Any() ?? false))
        {
            steps.Insert(0, new SelectPointProjectorPointsStep(Facade, () => projectors));
        }
        return steps;
    }

    /// <summary>
    /// DisableForPrompt does not depend on the toy, so the result is false whenever it is set. It
    /// is also false for an empty source.
    /// </summary>
    private bool ValidatePromptWrapper(System.Collections.Generic.IEnumerable<Toy> sourceData)
        => sourceData.Any(t => !t.Locked && !DisableForPrompt);//we use Any here because usually that's what you want (eg for inputs), and this is simpler than letting the user override this behavior

    #endregion
}
