/*
 * Recomputes during playback, either everything or only this toy's direct child toys that can be
 * computed. The recompute-everything flag belongs to the view model. It is serialized with the
 * view model and changed through an undoable property command. CommonInit builds the flag's
 * display in both construction paths. The list of objects to recompute is edited through a prompt
 * inputs wrapper that is hidden while everything is recomputed.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur(nameof(PlayRecomputeViewModel), 0)]
public class PlayRecomputeViewModel
    : PlayToyViewModel<GARSALIA.Data.Metrology.Play_Toys.PlayRecompute>
{
    public PlayRecomputeViewModel(GARSALIA.Data.Metrology.Play_Toys.PlayRecompute toy, IFacade facade)
        : base(toy, facade)
    {
        // The display is also rebuilt in OnFacadeAssigned, because the deserializing constructor
        // has no facade yet.
        CommonInit();
    }

    protected PlayRecomputeViewModel(BlurSerializer s) : base(s)
    {
        // Must read in the same order that Serialize writes.
        _recomputeEverything = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_recomputeEverything);
    }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        CommonInit();
    }

    /// <summary>
    /// With the flag off and no children this is false; with the flag off and one child it is true.
    /// </summary>
    public override bool ValidPlay => _recomputeEverything || Toy.GetData().GetDirectChildToys().Any();

    protected override ICommandBase? GetPlay()
    {
        // Null means recompute everything; otherwise children that are not IComputable are dropped
        // by OfType.
        return new RecomputeCommand(Facade, _recomputeEverything ? null : Toy.GetData().GetDirectChildToys()
            .OfType<IComputable>().ToList());
    }

    private void CommonInit()
    {
        _recomputeEverythingDisplay = new BoolValue(() => PropertyStrings.RecomputeEverything, DisplayPropertyTooltip.None)
                                      {
                                          DataSource = () => _recomputeEverything,
                                          OnUserChanged = () => GetSetRecomputeEverythingCommand(_recomputeEverythingDisplay.BuildingValue)
                                      };
    }

    public SetViewModelPropertyCommand GetSetRecomputeEverythingCommand(bool newValue)
    {
        // The field is found by name, and nameof keeps that lookup in step with the field's name.
        return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_recomputeEverything)), Toy, vm => vm, newValue);
    }

    bool _recomputeEverything;
    BoolValue? _recomputeEverythingDisplay;

    [Property(Group.None, true, 1000, PreferedTemplate = PreferedTemplates.BoolEntryLabelLeft, Order = 15)]
    public BoolValue RecomputeEverythingDisplay => _recomputeEverythingDisplay;

    private PromptInputsWrapper? _thingsToRecomputeWrapper;

    [Property(Group.None, false, 16, PreferedTemplates.WrappedPhysicalToyInputsDataTemplateWithoutXYZ)]
    public PromptInputsWrapper ThingsToRecomputeWrapper
    {
        get
        {
            if (_thingsToRecomputeWrapper == null)
            {
                // The holder starts out with this toy so the selection step knows which toy's
                // children to edit.
                var holder = new ToyHolder<GARSALIA.Data.Metrology.Play_Toys.PlayRecompute>()
                             {
                                 Toy = Toy
                             };
                _thingsToRecomputeWrapper = new PromptInputsWrapper(Facade,
                    () => Toy.Yield(),
                    _ => Toy.GetData().YieldList(),
                    _ => new SelectComputablesForPlayRecomputeStep(Facade, holder).Yield(),
                    () => PropertyStrings.ObjectsToRecompute,
                    () => PromptingStrings.SelectObjectsToRecompute,
                    _ => !Toy.Locked)
                                     {
                                         ValidChild = cvm => cvm.GetToy() is IComputable,
                                         VisibilityCheck =()=> !_recomputeEverything
                                     };
            }

            return _thingsToRecomputeWrapper;
        }
    }
}
