/*
 * Lets scripts read and set two values on a plane view model. The first is the plane's distance
 * from the origin along its normal, converted between building and display lengths. The second is
 * the reverse-direction flag of the geometry construction that builds the plane. Writes run as
 * commands through RunSync, and reads return null when the value or construction is not available.
 */
using BrasaVel.Data.Base;
using GARSALIA.Core;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Localization;

namespace BrasaVel.Data;

[ExposeToScripting("Plane Actual/Nominal object")]
public class IN_Plane : IN_PhysicalToy<PlaneToyViewModel>
{
    public IN_Plane()
    {
    }

    public IN_Plane(PlaneToyViewModel vm) : base(vm)
    {
    }

    public IN_Plane(string planeName) : base(planeName)
    {
    }


    /// <summary>
    /// The distance from origin along the normal vector.
    /// </summary>
    [Parameter("Distance From Origin Along Normal")]
    public double? DistanceFromOrigin
    {
        get
        {
            var distanceFromOrigin = ViewModel.Toy.DistanceFromOriginAlongNormal();

            // A plane with no distance yields null. Otherwise the building-unit length is
            // converted to display units.
            return !distanceFromOrigin.HasValue ? null : ConvertFromBuildingToDisplayLength(distanceFromOrigin.Value);
        }
        set
        {
            // Does nothing when the plane cannot be modified.
            if (!CanBeModified(ViewModel.Toy))
            {
                return;
            }

            // value.Value throws InvalidOperationException when null is assigned. This differs
            // from IsFitGeometryNormalReversed, which ignores null.
            var command = new SetDistanceFromOriginAlongNormalCommand(ViewModel.Facade, ViewModel.Toy,
                ConvertToBuildingLength(value.Value));
            RunSync(command);
            WaitForChanges();
        }
    }


    /// <summary>
    /// Returns true if reverse normal is set to True.
    /// </summary>
    [Parameter("True/false if plane fit geometry normal is reversed.")]
    public bool? IsFitGeometryNormalReversed
    {
        get
        {
            var geometryConstruction = GetMyGeometryConstruction(ViewModel.Toy);
            var geometryConstructionVm = geometryConstruction?.GetViewModel(CurrentFacade);

            // Null when the plane has no geometry construction, or when its view model is not a
            // GeometryConstructionToyViewModel.
            if (geometryConstructionVm is GeometryConstructionToyViewModel toyViewModel)
            {
                return toyViewModel.PlanarSettings.ReverseDirection;
            }

            return null;
        }

        set
        {
            if (value is null)
            {
                return;
            }

            var myConstruction = GetMyGeometryConstruction(ViewModel.Toy);
            // When no matching construction view model exists, the setter does nothing.
            if (myConstruction?.GetViewModel(CurrentFacade) is GeometryConstructionToyViewModel vm)
            {
                // The construction's settings must be PlaneBehaviorSettingsViewModel, or this cast
                // throws InvalidCastException. The property is named with nameof, so renaming
                // ReverseDirection keeps the command in step.
                var command =
                    new SetPropertyOrFieldCommand(ViewModel.Facade,
                        ((PlaneBehaviorSettingsViewModel)vm.ConstructionBehaviorViewModel.Settings).PlanarSettings,
                        nameof(PlaneBehaviorSettingsViewModel.PlanarSettings.ReverseDirection), value,
                        myConstruction)
                    {
                        Description = $"{Strings.Set} {Strings.Reverse_Normal}"
                    };
                RunSync(command);
            }
        }
    }
}
