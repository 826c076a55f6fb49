/*
 * A play toy that shows or hides a chosen set of objects. The target objects are the direct
 * children of the data toy, and they are picked through a prompt exposed by InputFeatures. The
 * visible/hidden choice is a private flag that is edited through a display property and serialized
 * with the toy. Playing turns the flag and the children into a SetVisibilityCommand.
 */
namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using Strings = UI.Localization.Strings;
using UI.BusinessLogic.Mapping;

[Blur("PlaySetVisibilityViewModel", 0)]
public class PlaySetVisibilityViewModel : PlayToyWithDataViewModel<PlaySetVisibility, InputBucket>
{
    private bool _setVisible;
    private DisplayProperties.BoolValue? _setVisibleDisplay;
    private PromptInputsWrapper? _inputFeatures;

    public PlaySetVisibilityViewModel(PlaySetVisibility toy, IFacade facade) : base(toy, facade)
    {
    }

    protected PlaySetVisibilityViewModel(BlurSerializer s) : base(s)
    {
        // Read after the base data, matching the write order in Serialize.
        _setVisible = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_setVisible);
    }

    public override bool ValidPlay
    {
        get
        {
            // Play is only valid once at least one target object has been chosen.
            return DataToy.GetDirectChildToys().Any();
        }
    }

    protected override ICommandBase? GetPlay()
    {
        if (DataToy.GetDirectChildToys().Any() == false)
        {
            throw new ArgumentNullException();
        }

        // The children are copied into a set, so the same child cannot appear twice. A true flag
        // maps to Visible, and false to Hidden.
        return new SetVisibilityCommand(Facade, DataToy.GetDirectChildToys().ToHashSet(), SetVisible ? VisibilityState.Visible : VisibilityState.Hidden);
    }

    private bool SetVisible
    {
        get => _setVisible;
        set => _setVisible = value;
    }

    [Property(Order = 15, PreferedTemplate = "BoolEntryLabelLeft")]
    public DisplayProperties.BoolValue SetVisibleDisplay
    {
        get
        {
            // Created on first access. Edits go through GetSetVisibilityCommand, and the property
            // can only be changed while the toy is unlocked.
            return _setVisibleDisplay ??= new DisplayProperties.BoolValue(
                    () => PropertyStrings.Set_Visible,
                    DisplayProperties.DisplayPropertyTooltip.None)
            {
                DataSource = () => SetVisible,
                CommandWhenChanged = GetSetVisibilityCommand,
                EnabledCheck = () => Toy.Locked == false
            };
        }
    }

    public SetViewModelPropertyCommand GetSetVisibilityCommand(bool newValue)
    {
        // Targets the private SetVisible property by name, and the lambda returns the view model
        // unchanged.
        return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(SetVisible)), Toy, toyVm => toyVm, newValue);
    }

    [Property(Group = Group.None, Order = 20, Intersectable = false, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
    public PromptInputsWrapper InputFeatures
    {
        get
        {
            // Each prompt opened from here runs one SelectTargetsForPlaySetVisibilityStep, bound
            // to this toy through a ToyHolder; editing is blocked while the toy is locked.
            return _inputFeatures ??= new PromptInputsWrapper(
                Facade,
                () => DataToy.Yield(),
                _ => DataToy.Yield(),
                _ => new SelectTargetsForPlaySetVisibilityStep(Facade, new ToyHolder<PlaySetVisibility>() { Toy = Toy }).YieldList(),
                () => Strings.Objects,
                () => PromptingStrings.Select_Objects,
                _ => !Toy.Locked)
            {
                // Every child counts as a valid target.
                ValidChild = _ => true
            };
        }
    }
}
