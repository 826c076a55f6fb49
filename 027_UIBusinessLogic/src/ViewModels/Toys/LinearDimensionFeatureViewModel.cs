/*
 * Wraps a LinearDimensionFeatureToy for the UI, exposing a thickness toggle, a dimension-inputs
 * bindable, a callout, and fourteen length displays: a nominal and an actual display for each of
 * seven dimension components. Each display object is built on first read with ??= and cached in a
 * private field. Its DataSource, VisibilityCheck and EnabledCheck delegates read the toy every
 * time they run, so the values follow the toy without being rebuilt. Thickness edits are not
 * written to the toy directly but go through a SetPropertyOrFieldCommand. GraphicItemsIAffect
 * gathers the view models of the component dimensions and of the input bucket, using a shared
 * RecursionSafety to stop cycles.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys;

using Criteria = GARSALIA.Data.Metrology.Criteria;

/// <summary>
/// This class is a view model that represents a <see cref="LinearDimensionFeatureToy"/>. In
/// addition to <see cref="DimensionFeatureViewModel{T}"/>, it also includes
/// <see cref="DimensionThickness"/> and the nominal and actual length displays of the
/// individual dimension components.
/// </summary>
[Blur("LinearDimensionFeatureViewModel")]
public class LinearDimensionFeatureViewModel : DimensionFeatureViewModel<LinearDimensionFeatureToy>, ICalloutProvider
{
    /// <inheritdoc />
    public LinearDimensionFeatureViewModel(LinearDimensionFeatureToy toy, IFacade facade)
        : base(toy, facade)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LinearDimensionFeatureViewModel"/> class.
    /// </summary>
    /// <param name="s">The s.</param>
    protected LinearDimensionFeatureViewModel(BlurSerializer s)
        : base(s)
    {
    }

    /// <inheritdoc />
    public override string IconResource => "LinearDimensionFeatureIcon";

    /// <inheritdoc />
    protected sealed override Criteria CriteriaToDefaultToTrue => Criteria.Length;

    /// <summary>
    /// Gets a value indicating whether this instance is a temp model comprised of a linear
    /// dimension or if it is an active dimension.
    /// </summary>
    public bool InCreationPrompt { get; private set; }

    /// <inheritdoc />
    public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
    {
        // The base call runs first, so the base class finishes its own prompt handling before this
        // class records the flag and refreshes the button.
        base.OnViewModelCreatedWithinPrompt(promptIsActive);
        // The setter is private, so this method is the only place the flag changes; it stays false
        // until this is called. A call with no argument sets it to true, because promptIsActive
        // defaults to true.
        InCreationPrompt = promptIsActive;
        // This runs after the flag is set, so the refresh sees the new prompt state. Reading
        // DimensionInputsBindable here also creates the LinearDimensionInputsBindable if no
        // earlier read has done so.
        DimensionInputsBindable.PickDimensionInputsButton.ProcessorRefresh();
    }

    /// <summary>
    /// Gets the dimension inputs bindable.
    /// </summary>
    [Drillable(Group.DimensionInputs)]
    public DimensionInputsBindable DimensionInputsBindable =>
        _dimensionInputsBindable ??= new LinearDimensionInputsBindable(this, Facade);

    /// <summary>
    /// Gets the thickness dimension setting.
    /// </summary>
    [Property(Group.Settings, true, 10, "BoolEntryLabelLeft")]
    public BoolValue DimensionThickness =>
        _dimensionThickness ??= new BoolValue(() => Strings.Thickness, DisplayPropertyTooltip.Thickness)
        {
            DataSource = () => Toy.ThicknessDimension,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy, nameof(LinearDimensionFeatureToy.ThicknessDimension), _dimensionThickness!.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        };

    /// <inheritdoc />
    public override ICalloutInformation CalloutInfo => _calloutInfo ??= new LinearDimensionFeatureCalloutInformation(this);

    /// <inheritdoc />
    public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety? safety = null)
    {
        // A null tracker means this is the outermost call, so it creates the tracker that every
        // nested call below will share.
        if (safety == null)
        {
            // The new tracker is passed to the base call and to the input bucket's call, so all
            // levels of one traversal see the same visited state.
            safety = new RecursionSafety();
        }
        else if (safety.HaveBeenHereBefore(this))
        {
            // When the tracker reports this view model as already visited, the recursion has
            // looped back here, so an empty set ends this branch instead of recursing forever.
            return [];
        }

        // The result starts from the base class's set, built with the same tracker, and this
        // feature's own items are added to it below.
        HashSet<IToyViewModel> items = base.GraphicItemsIAffect(safety);
        // The capacity of 7 matches the seven components queried below. A component the toy lacks
        // returns null and is skipped, so the list holds between 0 and 7 toys.
        List<LinearDimensionToy> toys = new(7);
        // Components are queried in the order X, Y, Z, XY, XZ, YZ, 3D. The order has no effect on
        // the result because the items end up in a HashSet.
        LinearDimensionToy? dimension = Toy.GetDimension(DimensionComponent.X);
        if (dimension != null) toys.Add(dimension);
        dimension = Toy.GetDimension(DimensionComponent.Y);
        if (dimension != null) toys.Add(dimension);
        dimension = Toy.GetDimension(DimensionComponent.Z);
        if (dimension != null) toys.Add(dimension);
        dimension = Toy.GetDimension(DimensionComponent.XY);
        if (dimension != null) toys.Add(dimension);
        dimension = Toy.GetDimension(DimensionComponent.XZ);
        if (dimension != null) toys.Add(dimension);
        dimension = Toy.GetDimension(DimensionComponent.YZ);
        if (dimension != null) toys.Add(dimension);
        // For a toy with only X and Y dimensions, the list ends with 2 entries, and these are the
        // same two components whose nominal and actual displays report visible.
        dimension = Toy.GetDimension(DimensionComponent._3DLength);
        if (dimension != null) toys.Add(dimension);
        // Each component toy is mapped to its view model, and toys with no view model give null
        // and are dropped by the Where. The ! only silences the nullable warning. The HashSet
        // ignores any view model the base call already returned.
        items.UnionWith(toys.Select(Facade.ViewModelManager.ViewModelForToy).Where(vm => vm != null)!);

        // The feature's input bucket is looked up through the same view model manager as the
        // component dimensions.
        IToyViewModel? mainInputBucket = Facade.ViewModelManager.ViewModelForToy(Toy.GetInputBucket());
        // With no bucket view model, the method returns before pushing, so the tracker is left
        // exactly as it was received.
        if (mainInputBucket == null) return items;
        // This view model is pushed before the recursive call, so if the bucket's chain of
        // affected items leads back here, HaveBeenHereBefore catches it.
        safety.Push(this);
        // The bucket's items are gathered with the shared tracker and merged in; duplicates
        // collapse in the set.
        items.UnionWith(mainInputBucket.GraphicItemsIAffect(safety));
        // The pop undoes the push, so later calls that share this tracker do not treat this view
        // model as still being on the path.
        safety.Pop();

        // The returned set combines the base items, the component dimension view models and the
        // input bucket's items.
        return items;
    }

    #region Individual Dimension VMs

    /// <summary>
    /// Gets the three d length nominal display.
    /// </summary>
    [Property(Group.Nominal, true, 5, "TextEntryLabelLeft")]
    public LengthValue ThreeDLengthNominalDisplay => _threeDLengthNominalDisplay ??= new LengthValue(() => Facade, () => $"3D {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent._3DLength)?.Nominal?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent._3DLength)?.Nominal != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the x length nominal display.
    /// </summary>
    [Property(Group.Nominal, true, 10, "TextEntryLabelLeft")]
    public LengthValue XLengthNominalDisplay => _xLengthNominalDisplay ??= new LengthValue(() => Facade, () => $"X {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.X)?.Nominal?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.X)?.Nominal != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the y length nominal display.
    /// </summary>
    [Property(Group.Nominal, true, 15, "TextEntryLabelLeft")]
    public LengthValue YLengthNominalDisplay => _yLengthNominalDisplay ??= new LengthValue(() => Facade, () => $"Y {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.Y)?.Nominal?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.Y)?.Nominal != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the z length nominal display.
    /// </summary>
    [Property(Group.Nominal, true, 20, "TextEntryLabelLeft")]
    public LengthValue ZLengthNominalDisplay => _zLengthNominalDisplay ??= new LengthValue(() => Facade, () => $"Z {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.Z)?.Nominal?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.Z)?.Nominal != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the XY length nominal display.
    /// </summary>
    [Property(Group.Nominal, true, 25, "TextEntryLabelLeft")]
    public LengthValue XYLengthNominalDisplay => _xyLengthNominalDisplay ??= new LengthValue(() => Facade, () => $"XY {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.XY)?.Nominal?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.XY)?.Nominal != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the xz length nominal display.
    /// </summary>
    [Property(Group.Nominal, true, 30, "TextEntryLabelLeft")]
    public LengthValue XZLengthNominalDisplay => _xzLengthNominalDisplay ??= new LengthValue(() => Facade, () => $"XZ {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.XZ)?.Nominal?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.XZ)?.Nominal != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the yz length nominal display.
    /// </summary>
    [Property(Group.Nominal, true, 35, "TextEntryLabelLeft")]
    public LengthValue YZLengthNominalDisplay => _yzLengthNominalDisplay ??= new LengthValue(() => Facade, () => $"YZ {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.YZ)?.Nominal?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.YZ)?.Nominal != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the three d length actual display.
    /// </summary>
    [Property(Group.Actual, true, 5, "TextEntryLabelLeft")]
    public LengthValue ThreeDLengthActualDisplay => _threeDLengthActualDisplay ??= new LengthValue(() => Facade, () => $"3D {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent._3DLength)?.Actual?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent._3DLength)?.Actual != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the x length actual display.
    /// </summary>
    [Property(Group.Actual, true, 10, "TextEntryLabelLeft")]
    public LengthValue XLengthActualDisplay => _xLengthActualDisplay ??= new LengthValue(() => Facade, () => $"X {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.X)?.Actual?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.X)?.Actual != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the y length actual display.
    /// </summary>
    [Property(Group.Actual, true, 15, "TextEntryLabelLeft")]
    public LengthValue YLengthActualDisplay => _yLengthActualDisplay ??= new LengthValue(() => Facade, () => $"Y {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.Y)?.Actual?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.Y)?.Actual != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the z length actual display.
    /// </summary>
    [Property(Group.Actual, true, 20, "TextEntryLabelLeft")]
    public LengthValue ZLengthActualDisplay => _zLengthActualDisplay ??= new LengthValue(() => Facade, () => $"Z {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.Z)?.Actual?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.Z)?.Actual != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the XY length actual display.
    /// </summary>
    [Property(Group.Actual, true, 25, "TextEntryLabelLeft")]
    public LengthValue XYLengthActualDisplay => _xyLengthActualDisplay ??= new LengthValue(() => Facade, () => $"XY {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.XY)?.Actual?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.XY)?.Actual != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the xz length actual display.
    /// </summary>
    [Property(Group.Actual, true, 30, "TextEntryLabelLeft")]
    public LengthValue XZLengthActualDisplay => _xzLengthActualDisplay ??= new LengthValue(() => Facade, () => $"XZ {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.XZ)?.Actual?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.XZ)?.Actual != null,
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Gets the yz length actual display.
    /// </summary>
    [Property(Group.Actual, true, 35, "TextEntryLabelLeft")]
    public LengthValue YZLengthActualDisplay => _yzLengthActualDisplay ??= new LengthValue(() => Facade, () => $"YZ {Strings.Length}")
    {
        DataSource = () => Toy.GetDimension(DimensionComponent.YZ)?.Actual?.Length,
        VisibilityCheck = () => Toy.GetDimension(DimensionComponent.YZ)?.Actual != null,
        EnabledCheck = () => !Toy.Locked
    };

    #endregion

    #region Fields

    /// <summary>
    /// Backing field for DimensionThickness, null until the property is first read. The
    /// OnUserChanged lambda reads BuildingValue through this field with !, which holds because the
    /// lambda can only run on the instance after the property has assigned it.
    /// </summary>
    private BoolValue? _dimensionThickness;

    #region Nominal

    /// <summary>
    /// Backing fields for the nominal displays, one per component. Each is null until its property
    /// is first read and is then reused for the life of the view model.
    /// </summary>
    private LengthValue? _threeDLengthNominalDisplay;
    /// <summary>
    /// The X, Y and Z nominal displays show Nominal.Length of their component and are hidden when
    /// that component or its nominal is missing.
    /// </summary>
    private LengthValue? _xLengthNominalDisplay;
    private LengthValue? _yLengthNominalDisplay;
    private LengthValue? _zLengthNominalDisplay;
    /// <summary>
    /// The XY, XZ and YZ nominal displays follow the same pattern, with property orders 25, 30 and
    /// 35 placing them after the single axes.
    /// </summary>
    private LengthValue? _xyLengthNominalDisplay;
    private LengthValue? _xzLengthNominalDisplay;
    private LengthValue? _yzLengthNominalDisplay;
    #endregion

    #region Actual

    /// <summary>
    /// Backing fields for the actual displays, mirroring the nominal set. They read Actual instead
    /// of Nominal, so a component with a nominal but no actual value shows only its nominal
    /// display.
    /// </summary>
    private LengthValue? _threeDLengthActualDisplay;
    /// <summary>
    /// Like the nominal displays, each actual display is enabled only while Toy.Locked is false,
    /// and the check is made each time EnabledCheck runs.
    /// </summary>
    private LengthValue? _xLengthActualDisplay;
    private LengthValue? _yLengthActualDisplay;
    private LengthValue? _zLengthActualDisplay;
    /// <summary>
    /// The three plane actual displays complete the set of seven. Each is built on first read, so a
    /// display whose property is never read stays null here.
    /// </summary>
    private LengthValue? _xyLengthActualDisplay;
    private LengthValue? _xzLengthActualDisplay;
    private LengthValue? _yzLengthActualDisplay;

    #endregion

    #endregion
}
