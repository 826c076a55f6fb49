/*
 * Scripting wrapper for a line toy. It reads the length and the begin and end coordinates
 * converted from building units to display units, and it sets them by running commands with values
 * converted back to building units. Reads return NaN or NVector3.Invalid when the object is not
 * Valid. Writes return silently when CanBeModified is false. Each write runs its command with
 * RunSync and then calls WaitForChanges before returning.
 */
using System;
using GARSALIA.Core;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace BrasaVel.Data;

[ExposeToScripting("Line (Actual/Nominal)")]
public class IN_Line : IN_PhysicalToy<LineToyViewModel>
{
    public IN_Line() { }
    public IN_Line(LineToyViewModel toyVm) : base(toyVm) { }
    public IN_Line(String lineName) : base(lineName) { }

    [Parameter("Length")]
    public double Length
    {
        get
        {
            // An invalid line reads as NaN rather than throwing.
            if (!Valid)
            {
                return double.NaN;
            }

            return ConvertFromBuildingToDisplayLength(ViewModel.Toy.Length);
        }
        set
        {
            // An unmodifiable toy ignores the assignment without raising an error.
            if (!CanBeModified(ViewModel.Toy))
            {
                return;
            }

            // Sets the toy's "Length" member by name. The script value is in display units, so it
            // is converted to building units first.
            var cmd = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy, "Length", ConvertToBuildingLength(value), ViewModel.Toy)
            {
                Description = UI.Localization.Strings.Set + " " + UI.Localization.Strings.Length
            };
            RunSync(cmd);
            // Called after the synchronous run, so the setter does not return until WaitForChanges
            // does.
            WaitForChanges();
        }
    }

    [Output("Begin Coordinate")]
    public NVector3 BeginCoordinate
    {
        get
        {
            // An invalid line yields NVector3.Invalid for both endpoints.
            if (!Valid)
            {
                return NVector3.Invalid;
            }

            return ConvertFromBuildingToDisplayCoordinate(ViewModel.Toy.GetBeginCoordinate());
        }
    }

    [Output("End Coordinate")]
    public NVector3 EndCoordinate
    {
        get
        {
            if (!Valid)
            {
                return NVector3.Invalid;
            }

            return ConvertFromBuildingToDisplayCoordinate(ViewModel.Toy.GetEndCoordinate());
        }
    }

    #region Functions

    [ScriptableMethod("Set BeginCoordinate on Nominal.")]
    public void SetBeginCoordinateOnNominal(double posX, double posY, double posZ)
    {
        if (!CanBeModified(ViewModel.Toy))
        {
            return;
        }

        // The three arguments are display-unit coordinates, converted to building coordinates
        // before the command is built.
        var cmd = new SetStartCoordinateCommand(ViewModel.Facade, ViewModel.Toy, ConvertToBuildingCoordinate(new NVector3(posX, posY, posZ)));
        RunSync(cmd);
        WaitForChanges();
    }

    [ScriptableMethod("Set EndCoordinate on Nominal.")]
    public void SetEndCoordinateOnNominal(double posX, double posY, double posZ)
    {
        if (!CanBeModified(ViewModel.Toy))
        {
            return;
        }

        // Same flow as the begin point: check modifiability, convert, run synchronously, then wait
        // for changes.
        var cmd = new SetEndCoordinateCommand(ViewModel.Facade, ViewModel.Toy, ConvertToBuildingCoordinate(new NVector3(posX, posY, posZ)));
        RunSync(cmd);
        WaitForChanges();
    }

    #endregion Functions
}
