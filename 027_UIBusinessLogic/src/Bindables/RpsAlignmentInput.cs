/*
 * Represents one input of an RPS alignment: a cubby that must hold exactly one vector weight toy.
 * It exposes bindables for the input's overall and X, Y and Z weight components, its error delta,
 * and a remove button. The facade, alignment toy, tolerance, error set and display toggles all
 * come from the owning RpsAlignmentViewModel, and the bindables read them through lambdas. The
 * weight toy is looked up on first use and then cached.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using ButtonValue = UI.BusinessLogic.DisplayProperties.ButtonValue;

namespace UI.BusinessLogic.Bindables;

public class RpsAlignmentInput : RefreshableVmBase
{

    private OverallComponentWrapper _overallComponent;
    private ComponentWrapper _xComponent;
    private ComponentWrapper _yComponent;
    private ComponentWrapper _zComponent;
    private DeltaLengthVectorBindable _deltaBindable;
    private WeightToyVector _weightToyVector;
    private ButtonValue _onRemoveFeature;
    public RpsAlignmentViewModel RpsAlignVm { get; private set; }

    public RpsAlignmentInput(Cubby cubby, RpsAlignmentViewModel align)
    {
        RpsAlignVm = align;
        CubbyWithWeight = cubby;
    }

    /// <summary>
    /// Returns null when there is no cubby. It throws when the cubby's children hold zero, or more
    /// than one, WeightToyVector.
    /// </summary>
    private WeightToyVector SetUpWeightToy()
    {
        if (CubbyWithWeight == null) return null;
        var weightToys
            = CubbyWithWeight.GetChildren()
                .Select(c => c.GetToy())
                .OfType<WeightToyVector>().ToList();
        if (weightToys is { Count: > 1 })
        {
            throw new InvalidOperationException("Should not have more than 1 weight toy..");
        }

        var weightToy = weightToys.FirstOrDefault();
        if (weightToy is null)
        {
            throw new InvalidOperationException("Should have a weight toy.");
        }

        return weightToy;
    }

    public Cubby CubbyWithWeight { get; private set; }

    [Refreshable]
    public ButtonValue OnRemoveInput
    {
        get
        {
            return _onRemoveFeature ?? (_onRemoveFeature = new ButtonValue(
                       () => PropertyStrings.Remove_Feature,
                       () => PropertyStrings.Remove_Feature,
                       DisplayProperties.DisplayPropertyTooltip.None,
                       DisplayProperties.HorizontalAlignment.Left)
                   {
                       OnUserClicked = () => GetCommandToRemoveInput,
                       EnabledCheck = () => !RpsAlignVm.LockedByUser && !RpsAlignVm.Toy.IsFrozen
                   }
            );
        }
    }

    /// <summary>
    /// A new delete command is built on each read. It deletes the cubby reached through this
    /// input's cubby view model.
    /// </summary>
    public ICommandBase GetCommandToRemoveInput
        => new DeleteCommand(Facade, WeightCubbyVm.Cubby.Yield(), DeletionMode.Default);

    private IFacade Facade
        => RpsAlignVm.Facade;

    public CubbyViewModel WeightCubbyVm =>
        CubbyWithWeight.GetViewModel(Facade);

    /// <summary>
    /// Once found, the toy is cached. A null result from a missing cubby is not kept, because ??=
    /// leaves the field null, so the lookup runs again on the next access.
    /// </summary>
    public WeightToyVector InnerWeight => _weightToyVector ??= SetUpWeightToy();

    /// <summary>
    /// Shows this input's error delta, or NVector3.Invalid when no matching vector error exists.
    /// Each value is tested against the alignment's current tolerance.
    /// </summary>
    [Refreshable] public DeltaLengthVectorBindable DeltaBindable =>
        _deltaBindable ??=
            new DeltaLengthVectorBindable(
                Facade, 
                () => (MyErrors?.Delta) ?? NVector3.Invalid,
                (val) => RpsAlignVm.GetTolerance().IsOutsideTolerance(val));

    [Refreshable]
    private ErrorItemVec MyErrors => RpsAlignVm?.ErrorSet.ErrorSet?.ErrorList
        .FirstOrDefault(e => e.SourceEntity == CubbyWithWeight.Data) as ErrorItemVec;

    [Refreshable]
    public OverallComponentWrapper OverallComponent => _overallComponent ??= new OverallComponentWrapper(Facade, RpsAlignVm.Toy, InnerWeight, () => RpsAlignVm.ShowOverallWeight.BuildingValue, () => RpsAlignVm.ShowMagnitude.BuildingValue);

    [Refreshable]
    public ComponentWrapper XComponent => _xComponent ??= new ComponentWrapper(Facade, RpsAlignVm.Toy, InnerWeight, () => RpsAlignVm.EnableAdvanced.BuildingValue, ComponentDirection.X);

    [Refreshable]
    public ComponentWrapper YComponent => _yComponent ??= new ComponentWrapper(Facade, RpsAlignVm.Toy, InnerWeight, () => RpsAlignVm.EnableAdvanced.BuildingValue, ComponentDirection.Y);

    [Refreshable]
    public ComponentWrapper ZComponent => _zComponent ??= new ComponentWrapper(Facade, RpsAlignVm.Toy, InnerWeight, () => RpsAlignVm.EnableAdvanced.BuildingValue, ComponentDirection.Z);
}
