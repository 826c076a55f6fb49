/*
 * Gives scripts an angular dimension feature: a wrapper for each dimension component, criteria,
 * quadrant reading and setting, and component visibility. Each component property looks up the
 * toy's dimension for that component and builds an IN_AngularDimension from its path, so a missing
 * component passes a null name. Setting the quadrant writes the toy, marks it dirty in the
 * building's compute engine and then requests a sweep on the facade. Showing or hiding parses the
 * component name and runs a SetDimensionComponentCommand through RunSync. The component
 * properties, Quadrant, SetNextQuadrant and ShowFeatureComponent need ViewModel to be resolved,
 * since they dereference it without a null check.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace BrasaVel.Data;

/// <summary>
/// Angular dimension feature object for scripts
/// </summary>
[ExposeToScripting("Angular Dimension feature object", false)]
public class IN_AngularDimensionFeature : IN_DataTyped<AngularDimensionFeatureViewModel>
{
    public IN_AngularDimensionFeature() { }

    public IN_AngularDimensionFeature(AngularDimensionFeatureViewModel item) : base(item) { }

    /// <summary>
    /// Resolves the feature view model by name through the base class.
    /// </summary>
    public IN_AngularDimensionFeature(string dimensionFeatureName) : base(dimensionFeatureName)
    {
    }

    /// <summary>
    /// Same as the name-only constructor, but the name is resolved in the given facade.
    /// </summary>
    public IN_AngularDimensionFeature(IFacade facade, string dimensionFeatureName) : base(facade, dimensionFeatureName)
    {
    }

    /// <summary>
    /// Get the 3D component of an angular dimension feature
    /// </summary>
    [OutputAttribute("3D component of angular feature.")]
    public IN_AngularDimension ThreeDComponent => new IN_AngularDimension(ViewModel.Toy.GetDimension(DimensionComponent.ThreeD)?.GetPath());

    /// <summary>
    /// Get the X component of an angular dimension feature
    /// </summary>
    [OutputAttribute("X component of angular feature.")]
    public IN_AngularDimension XComponent => new IN_AngularDimension(ViewModel.Toy.GetDimension(DimensionComponent.X)?.GetPath());

    /// <summary>
    /// Get the Y component of an angular dimension feature
    /// </summary>
    [OutputAttribute("Y component of angular feature.")]
    public IN_AngularDimension YComponent => new IN_AngularDimension(ViewModel.Toy.GetDimension(DimensionComponent.Y)?.GetPath());

    /// <summary>
    /// Get the Z component of an angular dimension feature
    /// </summary>
    [OutputAttribute("Z component of angular feature.")]
    public IN_AngularDimension ZComponent => new IN_AngularDimension(ViewModel.Toy.GetDimension(DimensionComponent.Z)?.GetPath());

    /// <summary>
    /// Get the XY component of an angular dimension feature
    /// </summary>
    [OutputAttribute("XY component of angular feature.")]
    public IN_AngularDimension XYComponent => new IN_AngularDimension(ViewModel.Toy.GetDimension(DimensionComponent.XY)?.GetPath());

    /// <summary>
    /// Get the YZ component of an angular dimension feature
    /// </summary>
    [OutputAttribute("YZ component of angular feature.")]
    public IN_AngularDimension YZComponent => new IN_AngularDimension(ViewModel.Toy.GetDimension(DimensionComponent.YZ)?.GetPath());

    /// <summary>
    /// Get the XZ component of an angular dimension feature
    /// </summary>
    [OutputAttribute("XZ component of angular feature.")]
    public IN_AngularDimension XZComponent => new IN_AngularDimension(ViewModel.Toy.GetDimension(DimensionComponent.XZ)?.GetPath());

    /// <summary>
    /// Criteria for a dimension feature
    /// </summary>
    [ScriptableMethod("Dimension criteria.  Displays values for specific criteria or all criteria.")]
    public IN_Criteria Criteria(string critTag = null, bool? isGDTCheck = null)
    {
        IN_Criteria result;
        // With a tag, the criteria are built for that tag alone and isGDTCheck is passed through.
        // Without a tag, isGDTCheck is ignored and the criteria are built from the whole view
        // model.
        if (critTag is not null)
            result = new IN_Criteria(ViewModel, critTag, isGDTCheck);
        else
            result = new IN_Criteria(ViewModel);

        return result;
    }

    /// <summary>
    /// Get the angular dimension's quadrant.
    /// </summary>
    [OutputAttribute("Angular dimension quadrant")]
    public int Quadrant => ViewModel.Toy.Quadrant;

    /// <summary>
    /// Set an angular dimension's quadrant (1,2,3 or 4).
    /// </summary>
    [ScriptableMethod("Set dimension quadrant")]
    public void SetNextQuadrant(byte quadrant)
    {
        // The byte is stored as given; this method does not restrict it to the range 1 to 4.
        ViewModel.Toy.Quadrant = quadrant;
        // Writing the quadrant alone does not trigger any recomputation here, so the toy is marked
        // dirty in the compute engine first and the sweep is requested afterwards.
        CurrentFacade.Building.ComputeEngine.MarkDirty(ViewModel.GetToy());
        ViewModel.Facade.RequestSweep();
    }

    /// <summary>
    /// Show or hide a dimension component.
    /// </summary>
    [ScriptableMethod("Show/Hide dimension component.  Valid component names are ThreeD, X, Y, Z, XY, YZ and XZ.  ShowComponent defaults to true.")]
    public void ShowFeatureComponent(string component, bool showComponent = true)
    {
        // This TryParse overload is case-sensitive and also accepts numeric strings, so "x" fails
        // but "1" parses. A name that parses but is not one of the seven cases, such as None,
        // falls through the switch and does nothing.
        if (!System.Enum.TryParse(component, out DimensionComponent currentComponent))
            throw new ScriptCommandException
                ($"Component \"{component}\" is not valid.  Valid component names are ThreeD, X, Y, Z, XY, YZ and XZ.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

        // Every case builds the same command and differs only in the component. The toy is passed
        // through Yield() as the sequence the command takes, and the command is run with RunSync.
        switch (currentComponent)
        {
            case DimensionComponent.ThreeD:
                {
                    var command = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.ThreeD, showComponent);
                    RunSync(command);
                    break;
                }
            case DimensionComponent.X:
                {
                    var command = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.X, showComponent);
                    RunSync(command);
                    break;
                }
            case DimensionComponent.Y:
                {
                    var command = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.Y, showComponent);
                    RunSync(command);
                    break;
                }
            case DimensionComponent.Z:
                {
                    var command = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.Z, showComponent);
                    RunSync(command);
                    break;
                }
            case DimensionComponent.XY:
                {
                    var command = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.XY, showComponent);
                    RunSync(command);
                    break;
                }
            case DimensionComponent.YZ:
                {
                    var command = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.YZ, showComponent);
                    RunSync(command);
                    break;
                }
            case DimensionComponent.XZ:
                {
                    var command = new SetDimensionComponentCommand(ViewModel.Facade, ViewModel.Toy.Yield(), DimensionComponent.XZ, showComponent);
                    RunSync(command);
                    break;
                }
        }
    }
}
