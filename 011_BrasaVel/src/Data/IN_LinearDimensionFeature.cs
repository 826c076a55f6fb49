/*
 * Scripting wrapper for a linear dimension feature. It exposes each dimension component (ThreeD,
 * X, Y, Z, XY, YZ, XZ) as an IN_LinearDimension, returns criteria views, and shows or hides a
 * component chosen by name. Each component property looks up the matching dimension and passes its
 * path to the IN_LinearDimension constructor. That path is null when GetDimension finds nothing.
 * ShowFeatureComponent parses the name into DimensionComponent and then runs a
 * SetDimensionComponentCommand through RunSync for this feature's toy.
 */
using System;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Data;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace BrasaVel.Data;

[ExposeToScripting("Linear Dimension feature object")]
public class IN_LinearDimensionFeature : IN_DataTyped<LinearDimensionFeatureViewModel>
{
    public IN_LinearDimensionFeature() { }
    public IN_LinearDimensionFeature(LinearDimensionFeatureViewModel toyVm) : base(toyVm) { }
    public IN_LinearDimensionFeature(string dimensionName) : base(dimensionName) { }
    public IN_LinearDimensionFeature(IFacade facade, string dimensionName) : base(facade, dimensionName) { }

    #region Properties

    [Output("ThreeD component of linear feature.")]
    public IN_LinearDimension ThreeDComponent => new(ViewModel.Toy.GetDimension(DimensionComponent.ThreeD)?.GetPath());

    [Output("X component of linear feature.")]
    public IN_LinearDimension XComponent => new(ViewModel.Toy.GetDimension(DimensionComponent.X)?.GetPath());

    [Output("Y component of linear feature.")]
    public IN_LinearDimension YComponent => new(ViewModel.Toy.GetDimension(DimensionComponent.Y)?.GetPath());

    [Output("Z component of linear feature.")]
    public IN_LinearDimension ZComponent => new(ViewModel.Toy.GetDimension(DimensionComponent.Z)?.GetPath());

    [Output("XY component of linear feature.")]
    public IN_LinearDimension XYComponent => new(ViewModel.Toy.GetDimension(DimensionComponent.XY)?.GetPath());

    [Output("YZ component of linear feature.")]
    public IN_LinearDimension YZComponent => new(ViewModel.Toy.GetDimension(DimensionComponent.YZ)?.GetPath());

    [Output("XZ component of linear feature.")]
    public IN_LinearDimension XZComponent => new(ViewModel.Toy.GetDimension(DimensionComponent.XZ)?.GetPath());

    #endregion Properties

    [ScriptableMethod("Dimension criteria.  Displays values for specific criteria or all criteria.")]
    public IN_Criteria Criteria(string critTag = null, bool? isGDTCheck = null)
    {
        // With no tag, the all-criteria constructor is used and isGDTCheck is ignored. With a tag,
        // both arguments are passed on.
        return critTag != null ? new IN_Criteria(ViewModel, critTag, isGDTCheck) : new IN_Criteria(ViewModel);
    }

    [ScriptableMethod("Show/Hide dimension component.  Valid component names are ThreeD, X, Y, Z, XY, YZ and XZ.  ShowComponent defaults to true.")]
    public void ShowFeatureComponent(string component, bool showComponent = true)
    {
        // The name is parsed case-sensitively against the enum. Numeric strings also parse, even
        // if they match no defined member.
        if (!Enum.TryParse(component, out DimensionComponent dimComponent))
        {
            // Also thrown for a null component, since TryParse then fails.
            throw new ScriptCommandException($"Component \"{component}\" is not valid.  Valid component names are ThreeD, X, Y, Z, XY, YZ and XZ.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // A parsed value that matches none of the seven cases, such as a numeric string outside
        // the enum, runs no command and raises no error.
        switch (dimComponent)
        {
            // Every case builds the same command with its own component and the caller's
            // showComponent flag, then runs it synchronously.
            case DimensionComponent.ThreeD:
                var setThreeDCmd = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.ThreeD, showComponent);
                RunSync(setThreeDCmd);
                break;
            case DimensionComponent.X:
                var setCmd = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.X, showComponent);
                RunSync(setCmd);
                break;
            case DimensionComponent.Y:
                var setYCmd = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.Y, showComponent);
                RunSync(setYCmd);
                break;
            case DimensionComponent.Z:
                var setZCmd = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.Z, showComponent);
                RunSync(setZCmd);
                break;
            case DimensionComponent.XY:
                var setXYCmd = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.XY, showComponent);
                RunSync(setXYCmd);
                break;
            case DimensionComponent.XZ:
                var setXZCmd = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.XZ, showComponent);
                RunSync(setXZCmd);
                break;
            case DimensionComponent.YZ:
                var setYZCmd = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.YZ, showComponent);
                RunSync(setYZCmd);
                break;
        }
    }

}
