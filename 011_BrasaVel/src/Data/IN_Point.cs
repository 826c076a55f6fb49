/*
 * Lets scripts work with a point view model. They can read the temperature of a measured point's
 * last observation, set a planar offset on a nominal point, and get the point's position as an
 * IN_NPoint constructor string in display units.
 */
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace BrasaVel.Data;

[ExposeToScripting("Point Actual/Nominal object.  Does not apply to individual points.")]
public class IN_Point : IN_PhysicalToy<PointToyViewModel>
{
    public IN_Point()
    {
    }

    public IN_Point(PointToyViewModel toyVm) : base(toyVm)
    {
    }

    public IN_Point(string pointName) : base(pointName)
    {
    }

    /// <summary>
    /// Temperature on point.
    /// </summary>
    [Output("Temperature for measured point.")]
    public double? Temperature
    {
        get
        {
            // Only TargetToy instances carry observations; any other point throws
            // ScriptCommandException.
            var toy = ViewModel.Toy as GARSALIA.Data.Metrology.TargetToy;
            if (toy is null)
            {
                throw new ScriptCommandException("Temperature only available for measured points.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Last takes the final observation in the list and throws InvalidOperationException
            // when there are none.
            var targetTemp = toy.GetObservations().Last().Temperature;
            return ConvertFromBuildingToDisplayTemperature(targetTemp);
        }
    }


    /// <summary>
    /// Sets the planar offset on a nominal.
    /// </summary>
    /// <param name="newOffset">double</param>
    [ScriptableMethod("Set Planar Offset on Nominal.")]
    public void SetNominalPlanarOffset(double newOffset)
    {
        // The cast throws InvalidCastException if the toy is not a PointToy. An unmodifiable point
        // returns silently, and newOffset is passed without unit conversion.
        if (!CanBeModified((PointToy)ViewModel.Toy))
        {
            return;
        }

        var command = new SetPlanarOffsetCommand(ViewModel.Facade, (PointToy)ViewModel.Toy, newOffset);
        RunSync(command);
    }


    /// <summary>
    /// Builds point string representation.
    /// </summary>
    public string PythonString
    {
        // As a side effect, overwrites this object's facade and its length and angle units with
        // the view model's display settings. The coordinates therefore come out in display units,
        // and later conversions on this object use those units too.
        get
        {
            ((IScriptingDataContext)this).SetFacade(ViewModel.Facade);
            ((IScriptingDataContext)this).SetLengthUnits(ViewModel.Facade.Building.Converter.DisplayFormatter.LengthUnits);
            ((IScriptingDataContext)this).SetAngleUnits(ViewModel.Facade.Building.Converter.DisplayFormatter.AngleUnits);

            var pivotPosition = ConvertFromBuildingToDisplayCoordinate(ViewModel.Toy.Transform.GetTranslation());

            // Numbers are formatted with the current culture's default double formatting, and the
            // string ends with a trailing space.
            return $"IN_NPoint({pivotPosition.x}, {pivotPosition.y}, {pivotPosition.z}) ";
        }
    }
}
