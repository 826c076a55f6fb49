/*
 * Supplies the angular dimension's endpoint picker for the property panel. It is a single lazily
 * built button whose click assembles prompt steps for the dimension's toy and hands them to the
 * facade's prompting manager as one workflow.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands.DimensionUserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.Bindables;

/// <summary>
/// Control for setting and returning dimension inputs and placement options for an angular dimension
/// </summary>
public class AngularDimensionInputsBindable : DimensionInputsBindable
{
  /// <summary>
  /// Toy captured once from the view model; the button's data and enabled check read it on each
  /// call.
  /// </summary>
  readonly AngularDimensionFeatureToy _toy;
  ButtonValue? _pickAngularDimensionInputs;

  /// <summary>
  /// Creates bindable from <paramref name="vm"/>
  /// </summary>
  /// <param name="vm">The <see cref="AngularDimensionFeatureViewModel"/> to create the bindable from</param>
  /// <param name="facade">Facade to use in the <see cref="PickDataBindableBase"/></param>
  public AngularDimensionInputsBindable(AngularDimensionFeatureViewModel vm, IFacade facade)
    : base(vm, facade)
  {
    _toy = vm.Toy;
  }

  /// <inheritdoc />
  [Property(Group.DimensionInputs, true, 1000, null, CompositeGroup.None, false, false, Order = 0, PreferedTemplate = "CapsuleLabelLeft")]
  public override ButtonValue? PickDimensionInputsButton
  {
    get
    {
      // Built on first access and cached, so later reads return the same button. It is disabled
      // while the view model is in its creation prompt or the toy is locked.
      _pickAngularDimensionInputs ??= new ButtonValue(
        () => PropertyStrings.Endpoints,
        () => Strings.Pick,
        DisplayPropertyTooltip.None,
        HorizontalAlignment.Left)
      {
        OnUserClicked = () =>
        {
          var localSteps = new List<IPromptStep>();

          // Takes the toys from the button's own Data delegate, keeping only angular dimension
          // toys.
          var localData = _pickAngularDimensionInputs.Data().OfType<AngularDimensionFeatureToy>();
          AddAngularDimensionUserAction.AddInputSteps(Facade!, () => localData, ref localSteps, true);

          Facade!.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, localSteps, () => Strings.Set_Dimension_Endpoints));

          // Returns no command; the change is left to the prompt workflow just started.
          return null;
        },
        Data = () => _toy.Yield(),
        EnabledCheck = () => !((AngularDimensionFeatureViewModel)Vm).InCreationPrompt && !_toy.Locked
      };
      return _pickAngularDimensionInputs;
    }
  }
}
