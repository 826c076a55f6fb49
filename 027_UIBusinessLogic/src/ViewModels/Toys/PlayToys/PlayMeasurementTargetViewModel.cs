/*
 * Holds a play toy that sets the active measurement target during playback. Playing it builds a
 * command that points the primary HUD toy at the chosen target. The always-skip flag drives the
 * inherited Skip value and locks the Skip control. Automatic advance is held back for constructed
 * geometry until its measurement limit is met. A lazily built button starts a two-step prompt that
 * picks a target and then writes it into the toy. Assigning the facade triggers a refresh, so the
 * icon and target view model are read again once the facade exists.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur(nameof(PlayMeasurementTargetViewModel), 0)]
public class PlayMeasurementTargetViewModel
    : PlayToyWithDataViewModel<PlayMeasurementTarget, MetrologyBuildingToy>
{
    public PlayMeasurementTargetViewModel(
        PlayMeasurementTarget toy,
        IFacade facade)
        : base(toy, facade)
    {
    }

    protected PlayMeasurementTargetViewModel(
        BlurSerializer s)
        : base(s)
    {
    }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        // Runs after the base so the facade is in place when IconResource and MeasurementTargetVm
        // are read again for the notifications.
        ProcessorRefresh();
    }


    public IMeasurementTarget? MeasurementTarget => Toy.GetMeasurementTarget();
    /// <summary>
    /// A null view model passes through the cast as null, and IconResource then falls back to its
    /// default icon.
    /// </summary>
    public IMeasurementTargetViewModel? MeasurementTargetVm => (IMeasurementTargetViewModel?)Facade.ViewModelManager.ViewModelForToy((GARSALIA.Data.Framework.Toy?)MeasurementTarget);
    protected override ICommandBase? GetPlay()
    {
        // If there is no primary HUD model, null is passed as the toy to set the target on.
        return new SetMeasurementTargetCommand(Facade, Facade.InstManager.PrimaryHudModel?.Toy, Toy.GetMeasurementTarget(),
            false, false);
    }

    bool _alwaysSkip;

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="PlayMeasurementTargetViewModel"/> is always skip.
    /// </summary>
    public bool AlwaysSkip
    {
        get => _alwaysSkip;
        set
        {
            // Returning early on an unchanged value avoids a needless Skip notification and
            // refresh.
            if (_alwaysSkip == value) return;
            //if we are in remeasure then we never skip
            if (Facade.State.RemeasureOutOfToleranceMode)
                return;

            // Skip is forced to follow the flag, so clearing AlwaysSkip also clears Skip.
            _alwaysSkip = value;
            Skip = _alwaysSkip;
            RaisePropertyChanged(nameof(Skip));
            // The refresh re-evaluates the Skip control's EnabledCheck, which depends on
            // _alwaysSkip.
            Facade.RequestRefresh(SkipDisplay);
        }
    }

    public override bool ValidPlay => true;

    protected override BoolValue GetSkipDisplayProperty()
    {
        var bv = base.GetSkipDisplayProperty();
        // While always-skip is on, the user cannot toggle Skip by hand.
        bv.EnabledCheck = () => !_alwaysSkip;
        return bv;

    }

    /// <summary>
    /// Gets a value indicating whether we automatically advance
    /// </summary>
    /// <value>
    ///   <c>true</c> if [automatically advance]; otherwise, <c>false</c>.
    /// </value>
    public override bool AutomaticallyAdvance => ShouldIAutomaticallyAdvance();

    /// <summary>
    /// For a constructed geometry with an enabled measurement limit, playback does not advance
    /// until the limit is reached. Every other path returns the stored flag unchanged.
    /// </summary>
    private bool ShouldIAutomaticallyAdvance()
    {
        if (_automaticallyAdvance)
        {
            if (MeasurementTarget is GeometryConstruction gc)
            {
                if (gc.TypedBehavior.DesiredConstructionMethod == ConstructionMethod.Construct)
                {
                    var measurementLimitEnabled = gc.GetConstructionBehaviorSettingsViewModel(Facade).MeasurementLimitEnabledDisplay.BuildingValue;
                    var measurementLimit = gc.GetConstructionBehaviorSettingsViewModel(Facade).MeasurementLimit;
                    // Example: limit 3 with 2 measurements taken returns false; with 3 taken it
                    // falls through to the flag.
                    if (measurementLimitEnabled && gc.GetMeasurementCount() < measurementLimit)
                    {
                        return false;
                    }
                }
            }
        }
        return _automaticallyAdvance;
    }

    private ButtonValue? _pickTarget;

    [Property(Group.None, true, 1000,
        PreferedTemplate = PreferedTemplates.CapsuleLabelLeft, Order = 15)]
    public ButtonValue PickTarget
    {
        get 
        {
            // The button is built once on first access and reused after that.
            if (_pickTarget == null)
            {
                _pickTarget = new ButtonValue(() => PropertyStrings.Target,
                    () => DataToy?.Name ?? Strings.Pick,
                    DisplayPropertyTooltip.None, HorizontalAlignment.Stretch);
                SetupButton(_pickTarget);
            }
            return _pickTarget;
            void SetupButton(ButtonValue btn)
            {
                btn.OnUserClicked = () =>
                {
                    // The order of the steps matters: the first step fills the holder with the
                    // picked target, and the second reads the holder to replace this toy's data.
                    var steps = new List<IPromptStep>();
                    var holder = new ToyHolder<MetrologyBuildingToy>();
                    steps.Add(new SelectMeasurementTargetForPlayToyStep(Facade, holder));
                    steps.Add(new ReplacePlayToyDataStep<PlayMeasurementTarget, MetrologyBuildingToy>(Facade, Toy, holder));
                    Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => PromptingStrings.SelectMeasurementTargetForActionUndoDescription));
                    // No command is returned directly, because the change happens through the
                    // prompt workflow that was started.
                    return null;
                };
                // A locked toy cannot have its target changed.
                btn.EnabledCheck = () => !Toy.Locked;
            }
        }
    }

    /// <summary>
    /// Falls back to the generic play-toy icon when there is no target view model.
    /// </summary>
    public override string? IconResource => MeasurementTargetVm?.IconResource ?? "PlayToyTreeIcon";

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        RaisePropertyChanged(nameof(IconResource));
        RaisePropertyChanged(nameof(MeasurementTargetVm));
    }
}
