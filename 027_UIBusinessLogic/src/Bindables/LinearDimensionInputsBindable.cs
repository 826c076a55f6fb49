/*
 * Exposes the endpoint and placement settings of a linear dimension as lazily built display values
 * bound to one toy. Each value reads a toy property, and on a user change returns a
 * SetPropertyOrFieldCommand that writes the new building value back to that same property. The
 * endpoint buttons either start a prompt workflow or return a reverse command. Visibility is
 * chained: an end's offset override switch shows only when that end's placement is not Centered,
 * and its length field shows only while the switch's building value is true. Every control is
 * disabled while the toy is locked.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.DimensionUserActions;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.Bindables;

/// <summary>
/// Control for setting and returning dimension inputs and placement options for a linear dimension
/// </summary>
public class LinearDimensionInputsBindable : DimensionInputsBindable
{
  #region static

  /// <summary>
  /// Every value of the placement enum, shared by both placement selectors; the option list is
  /// fixed, matching listCanChange false.
  /// </summary>
  static readonly IEnumerable<DimensionPointPlacement> PointPlacementOptions = Enum.GetValues(typeof(DimensionPointPlacement)).Cast<DimensionPointPlacement>();

  #endregion

  #region private

  /// <summary>
  /// Backing fields for the lazily created controls; each getter fills its field on first read and
  /// returns the same instance afterwards.
  /// </summary>
  SelectableValue<DimensionPointPlacement>? _startPointPlacement;
  SelectableValue<DimensionPointPlacement>? _endPointPlacement;
  BoolValue? _overrideStartPointOffset;
  BoolValue? _overrideEndPointOffset;
  LengthValue? _startPointOffsetOverride;
  LengthValue? _endPointOffsetOverride;
  ButtonValue? _flipDimensionInputs;
  ButtonValue? _pickLinearDimensionInputs;

  /// <summary>
  /// The dimension toy taken from the view model in the constructor; every control reads from and
  /// writes to it.
  /// </summary>
  readonly LinearDimensionFeatureToy _toy;

  #endregion

  #region CTOR

  /// <summary>
  /// Creates bindable from <paramref name="vm"/>
  /// </summary>
  /// <param name="vm">The <see cref="LinearDimensionFeatureViewModel"/> to create the bindable from</param>
  /// <param name="facade">Facade to use in the <see cref="Bindables.Components.PickDataBindableBase"/></param>
  public LinearDimensionInputsBindable(LinearDimensionFeatureViewModel vm, IFacade facade)
    : base(vm, facade)
  {
    _toy = vm.Toy;
  }

  #endregion

  #region Properties

  /// <summary>
  /// Get <see cref="ButtonValue"/> that changes a <see cref="DimensionFeatureViewModel"/>s inputs
  /// </summary>
  [Property(Group.DimensionInputs, true, 1000, null, CompositeGroup.None, false, false, Order = 0, Composite = CompositeGroup.DimensionEndpointControls)]
  public override ButtonValue? PickDimensionInputsButton
  {
    get
    {
      // Clicking builds the endpoint input steps for the toys in the button's data and begins one
      // prompt workflow; the click itself returns no command. The button is disabled during the
      // view model's creation prompt or when the toy is locked.
      _pickLinearDimensionInputs ??= new ButtonValue(
        () => PropertyStrings.Endpoints,
        () => PromptingStrings.Pick___,
        DisplayPropertyTooltip.None)
      {
        OnUserClicked = () =>
        {
          var localSteps = new List<IPromptStep>();
          var localData = _pickLinearDimensionInputs.Data().OfType<LinearDimensionFeatureToy>();
          // localSteps is passed by ref, so AddInputSteps fills or replaces the list that the
          // workflow below receives.
          AddLinearDimensionUserAction.AddInputSteps(Facade!, () => localData, ref localSteps, true, false);

          Facade!.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, localSteps, () => Strings.Set_Dimension_Endpoints));

          return null;
        },
        Data = () => _toy.Yield(),
        EnabledCheck = () => !((LinearDimensionFeatureViewModel)Vm).InCreationPrompt && !_toy.Locked
      };
      return _pickLinearDimensionInputs;
    }
  }

  /// <summary>
  /// Get <see cref="ButtonValue"/> that reverses a <see cref="DimensionFeatureViewModel"/>s inputs
  /// </summary>
  [Property(Group.DimensionInputs, true, 1000, null, CompositeGroup.None, false, false, Order = 0, Composite = CompositeGroup.DimensionEndpointControls)]
  public ButtonValue? FlipDimensionInputsButton => _flipDimensionInputs ??= new ButtonValue(
        () => string.Empty,
        () => PropertyStrings.Reverse,
        DisplayPropertyTooltip.None,
        HorizontalAlignment.Right)
  {
    OnUserClicked = () => new ReverseDimensionInputCommand(Facade!, _toy),
    VisibilityCheck = () =>
    {
      // A missing input bucket yields null and hides the button.
      var inputs = _toy.GetInputBucket()?.GetChildToysAndDrillContainersOrdered();
      // Hidden unless there are exactly two ordered inputs, so First and Last below are two
      // different children.
      if (inputs is null || inputs.Count != 2)
      {
        return false;
      }
      var firstInput = inputs.First();
      var lastInput = inputs.Last();
      // Both inputs must be planes, either plane toys or constructions whose actual behavior is a
      // plane; for example, a plane paired with any input that is neither of these gives false and
      // hides the button.
      if ((firstInput is PlaneToy || firstInput is Construction firstConstruction && firstConstruction.GetActualBehavior() is PlaneBehavior) &&
        (lastInput is PlaneToy || lastInput is Construction lastConstruction && lastConstruction.GetActualBehavior() is PlaneBehavior))
      {
        return true;
      }
      // Any other pairing ends here. When the button is visible and the toy is unlocked, a click
      // returns a ReverseDimensionInputCommand for the toy.
      return false;
    },
    EnabledCheck = () => !_toy.Locked
  };

  /// <summary>
  /// Gets <see cref="SelectableValue{T}"/> that determines <see cref="DimensionPointPlacement"/> for start point
  /// </summary>
  [Property(Group.DimensionInputs, true, 1000, null, CompositeGroup.None, false, false, Order = 15, Intersectable = true, PreferedTemplate = "SelectableValueLabelLeft")]
  public SelectableValue<DimensionPointPlacement>? StartPointPlacement
  {
    get
    {
      // Created once: options come from the shared enum list, the selected value from the toy's
      // StartPointPlacement, and each option is shown by translating its localization key.
      if (_startPointPlacement is null)
      {
        _startPointPlacement = new SelectableValue<DimensionPointPlacement>(
          listCanChange: false,
          optionSource: () => PointPlacementOptions,
          dataSource: () => _toy.StartPointPlacement,
          label: () => PropertyStrings.Placement)
        {
          OnUserChanged = () =>
          {
            // nameof ties the name string to the toy's member, so renaming StartPointPlacement
            // keeps this command pointing at it.
            return new SetPropertyOrFieldCommand(Facade!, _toy.Yield(), nameof(_toy.StartPointPlacement), _startPointPlacement.BuildingValue!, _toy.Yield());
          },
          NamerFunc = type => type.GetLocalizationKey().Translate(),
          EnabledCheck = () => !_toy.Locked
        };
      }
      return _startPointPlacement;
    }
  }

  /// <summary>
  /// Gets <see cref="LengthValue"/> with overriding offset value for start point, if overriding is turned on
  /// </summary>
  [Property(Group.DimensionInputs, true, 1000, null, CompositeGroup.None, false, false, Order = 17, Composite = CompositeGroup.DimensionOverrideStartOffsetTemplate)]
  public LengthValue? StartPointOffsetOverride
  {
    get
    {
      // Visible only while the override switch's building value is true; reading
      // OverrideStartPointOffset here creates that switch if it does not exist yet. MinValue sets
      // the lower bound of the offset to 0.
      _startPointOffsetOverride ??= new LengthValue(() => Facade!, () => PropertyStrings.Offset, DisplayPropertyTooltip.None, false)
      {
        VisibilityCheck = () => OverrideStartPointOffset!.BuildingValue,
        DataSource = () => _toy.StartPointOffsetOverride,
        OnUserChanged = () =>
        {
          return new SetPropertyOrFieldCommand(Facade!, _toy.Yield(), nameof(_toy.StartPointOffsetOverride), _startPointOffsetOverride.BuildingValue, _toy.Yield());
        },
        MinValue = 0,
        EnabledCheck = () => !_toy.Locked
      };
      return _startPointOffsetOverride;
    }
  }

  /// <summary>
  /// Gets <see cref="BoolValue"/> that determines if <see cref="DimensionPointPlacement"/> for start point needs to be overridden
  /// </summary>
  [Property(Group.DimensionInputs, true, 1000, null, CompositeGroup.None, false, false, Order = 17, Composite = CompositeGroup.DimensionOverrideStartOffsetTemplate)]
  public BoolValue? OverrideStartPointOffset
  {
    get
    {
      // Shown only when the start placement is anything but Centered; its building value, not this
      // visibility, decides whether the offset field appears.
      _overrideStartPointOffset ??= new BoolValue(() => PropertyStrings.OverrideOffset, DisplayPropertyTooltip.None)
      {
        VisibilityCheck = () => _toy.StartPointPlacement != DimensionPointPlacement.Centered,
        DataSource = () => _toy.UseStartPointOffsetOverride,
        OnUserChanged = () =>
        {
          // Writes the toggled value to UseStartPointOffsetOverride; the offset field's visibility
          // check re-reads this switch's building value.
          return new SetPropertyOrFieldCommand(Facade!, _toy.Yield(), nameof(_toy.UseStartPointOffsetOverride), _overrideStartPointOffset.BuildingValue, _toy.Yield());
        },
        EnabledCheck = () => !_toy.Locked
      };
      return _overrideStartPointOffset;
    }
  }

  /// <summary>
  /// Gets <see cref="SelectableValue{T}"/> that determines <see cref="DimensionPointPlacement"/> for end point
  /// </summary>
  [Property(Group.DimensionInputs, true, 1000, null, CompositeGroup.None, false, false, Order = 25, Intersectable = true, PreferedTemplate = "SelectableValueLabelLeft")]
  public SelectableValue<DimensionPointPlacement>? EndPointPlacement
  {
    get
    {
      if (_endPointPlacement is null)
      {
        // Mirrors the start placement selector, bound to EndPointPlacement instead.
        _endPointPlacement = new SelectableValue<DimensionPointPlacement>(
          listCanChange: false,
          optionSource: () => PointPlacementOptions,
          dataSource: () => _toy.EndPointPlacement,
          label: () => PropertyStrings.Placement)
        {
          OnUserChanged = () =>
          {
            // Sets EndPointPlacement on the toy from the selector's building value.
            return new SetPropertyOrFieldCommand(Facade!, _toy.Yield(), nameof(_toy.EndPointPlacement), _endPointPlacement.BuildingValue!, _toy.Yield());
          },
          NamerFunc = type => type.GetLocalizationKey().Translate(),
          EnabledCheck = () => !_toy.Locked
        };
      }
      return _endPointPlacement;
    }
  }

  /// <summary>
  /// Gets <see cref="LengthValue"/> with overriding offset value for end point, if overriding is turned on
  /// </summary>
  [Property(Group.DimensionInputs, true, 1000, null, CompositeGroup.None, false, false, Order = 27, Composite = CompositeGroup.DimensionOverrideEndOffsetTemplate)]
  public LengthValue? EndPointOffsetOverride
  {
    get
    {
      // Same rules as the start offset: visible only while the end override switch's building
      // value is true, lower bound 0, disabled when locked.
      _endPointOffsetOverride ??= new LengthValue(() => Facade!, () => PropertyStrings.Offset, DisplayPropertyTooltip.None, false)
      {
        VisibilityCheck = () => OverrideEndPointOffset!.BuildingValue,
        DataSource = () => _toy.EndPointOffsetOverride,
        OnUserChanged = () =>
        {
          return new SetPropertyOrFieldCommand(Facade!, _toy.Yield(), nameof(_toy.EndPointOffsetOverride), _endPointOffsetOverride.BuildingValue, _toy.Yield());
        },
        MinValue = 0,
        EnabledCheck = () => !_toy.Locked
      };
      return _endPointOffsetOverride;
    }
  }

  /// <summary>
  /// Gets <see cref="BoolValue"/> that determines if <see cref="DimensionPointPlacement"/> for end point needs to be overridden
  /// </summary>
  [Property(Group.DimensionInputs, true, 1000, null, CompositeGroup.None, false, false, Order = 27, Composite = CompositeGroup.DimensionOverrideEndOffsetTemplate)]
  public BoolValue? OverrideEndPointOffset
  {
    get
    {
      // Mirrors the start switch for the end point: hidden when EndPointPlacement is Centered, and
      // a change writes UseEndPointOffsetOverride.
      _overrideEndPointOffset ??= new BoolValue(() => PropertyStrings.OverrideOffset, DisplayPropertyTooltip.None)
      {
        VisibilityCheck = () => _toy.EndPointPlacement != DimensionPointPlacement.Centered,
        DataSource = () => _toy.UseEndPointOffsetOverride,
        OnUserChanged = () =>
        {
          return new SetPropertyOrFieldCommand(Facade!, _toy.Yield(), nameof(_toy.UseEndPointOffsetOverride), _overrideEndPointOffset.BuildingValue, _toy.Yield());
        },
        EnabledCheck = () => !_toy.Locked
      };
      return _overrideEndPointOffset;
    }
  }

  #endregion
}
