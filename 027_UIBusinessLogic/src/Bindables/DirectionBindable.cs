using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using System.Linq;

namespace UI.BusinessLogic.Bindables;

/// <summary>
/// ViewModel representing a direction component
/// </summary>
public class DirectionBindable : RefreshableVmBase
{
  /// <summary>
  /// Gets <see cref="UnitVectorValue"/> representing the normal vector of a <see cref="PhysicalToyViewModel"/>
  /// </summary>
  [Property(Group.None, true, 1000, null, CompositeGroup.Direction, false, false)]
  public UnitVectorValue? Direction { get; }

  /// <summary>
  /// Gets <see cref="ButtonValue"/> used to change the normal vector of a <see cref="PhysicalToyViewModel"/>
  /// </summary>
  [Property(Group.None, true, 1000, null, CompositeGroup.Direction, false, false)]
  public ButtonValue? EditDirectionButtonValue { get; }

  /// <summary>
  /// Gets <see cref="ButtonValue"/> used to reverse the normal of a <see cref="PhysicalToyViewModel"/>
  /// </summary>
  [Property(Group.None, true, 1000, null, CompositeGroup.Direction, false, false)]
  public ButtonValue? ReverseDirectionButtonValue { get; }

  /// <summary>
  /// Creates a <see cref="DirectionBindable"/> (facade first).
  /// </summary>
  public DirectionBindable(IFacade facade, IPhysicalToyViewModel vm, Func<IMultiPanel?> panel)
    : this(vm, facade, panel)
  {
  }

  /// <summary>
  /// Creates a <see cref="DirectionBindable"/>
  /// </summary>
  /// <param name="vm">The view model to get the direction from</param>
  /// <param name="facade">The facade to use</param>
  /// <param name="panel">Active panel to use in the popup view</param>
  public DirectionBindable(IPhysicalToyViewModel vm, IFacade facade, Func<IMultiPanel?> panel)
  {
    // Only the edit button is assigned here; the direction value and reverse button keep their
    // default null.
    EditDirectionButtonValue = new ButtonValue(() => PropertyStrings.Edit_Direction, () => Strings.Edit, DisplayPropertyTooltip.None)
    {
      OnUserClicked = () =>
      {
        // The popup is shown and not awaited, so the click handler returns at once without a
        // command.
        new EditNormalVectorViewModel(
          facade,
          EditDirectionButtonValue.Data()
                                  .OfType<IPhysicalToyViewModel>(),
          panel,
          () => PropertyStrings.Edit_Direction).ShowAndForget();
        return null;
      },
      VisibilityCheck = () => (vm.GetToy() as PhysicalToy)?.IsComputedOutput == false,
      EnabledCheck = () => vm.GetToy() is { Locked: false } and PhysicalToy physicalToy && physicalToy.GetDirectContributors() == null
    };
  }
}
