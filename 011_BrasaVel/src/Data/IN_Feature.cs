/*
 * Script-facing wrapper for a geometry construction toy, exposing fit tolerances, a point limit,
 * cardinal points, vector groups, the projection plane, and path and criteria lookups. Reads go
 * straight to the view model or its toy, converting building lengths to display units. Writes
 * build a command and run it through RunSync, and some also call WaitForChanges before returning.
 * The tolerance setters take the current deviation from ToleranceProvider and derive the new
 * limits from it, so they depend on the toy implementing ISetToleranceProvider.
 */
using UI.BusinessLogic.Scripting;
using GARSALIA.Core;
#pragma warning disable CS0162
#pragma warning disable CS1574
#pragma warning disable CS1587
#pragma warning disable CS1591
#pragma warning disable SA1629

namespace BrasaVel.Data;

/// <summary>
/// Feature (loadable toy) that can be
/// used in a script.
/// </summary>
[ExposeToScripting("Feature object.  Applies to all geometry types.", false)]
public class IN_Feature : IN_ConstructionBase<UI.BusinessLogic.ViewModels.Toys.GeometryConstructionToyViewModel>
{
    public IN_Feature()
    {
    }

    public IN_Feature(UI.BusinessLogic.ViewModels.Toys.GeometryConstructionToyViewModel toy)
        : base(toy)
    {
    }

    public IN_Feature(string constructionName)
        : base(constructionName)
    {
    }

    public IN_Feature(UI.Interfaces.Data.IFacade facade, string constructionName)
        : base(facade, constructionName)
    {
    }

    [Parameter("Create a vector group for this item", false)]
    public bool MakeVectorGroup
    {
        get
        {
            // When ViewModel is null, the conditional access yields null, and GetValueOrDefault
            // turns that into false.
            var makeVectorGroupResult = ViewModel?.MakeVectorGroup.DisplayValue;

            return makeVectorGroupResult.GetValueOrDefault();
        }
        set
        {
            // With no view model, the assignment is silently ignored.
            if (ViewModel != null)
            {
                // CommandWhenChanged builds the change as a command, so it goes through the command
                // path instead of writing the display value directly.
                var commandmMakeVectorGroup = ViewModel.MakeVectorGroup.CommandWhenChanged(value);
                RunSync(commandmMakeVectorGroup);
            }
        }
    }

    /// <summary>
    /// Create Cardinal Points for feature
    /// </summary>
    [ScriptableMethod("Create Cardinal Points for feature", false)]
    public void MakeCardinalPoints()
    {
        if (ViewModel != null)
        {
            // The command takes a list of constructions, so the single toy is wrapped in a
            // one-element list.
            var commandCP = new UI.BusinessLogic.Commands.DisplayPropertyCommands.CreateCardinalPointFeaturesCommand(ViewModel.Facade,
            new System.Collections.Generic.List<GARSALIA.Data.Metrology.GeometryConstruction>()
            {
                ViewModel.Toy,
            });

            RunSync(commandCP);
        }
    }

    [Parameter("Projection plane for this item", false)]
    public IN_Plane ProjectionPlane
    {
        get
        {

            // The getter wraps whatever plane view model is set, and the as-cast yields null if
            // the resulting wrapper is not an IN_Plane.
            var projectionPlaneVm = Actions.ObjectFactory.Wrap(ViewModel.ProjectionPlaneVm)
                as IN_Plane;
            return projectionPlaneVm;
        }

        set
        {
            // A null value, or a wrapper around anything other than a plane view model, returns
            // without doing anything or reporting an error.
            if (value?.Object is not UI.BusinessLogic.ViewModels.Toys.PhysicalToys.PlaneToyViewModel planeToyViewModel)
            {
                return;
            }

            var command =
                new UI.BusinessLogic.Commands.SetProjectionPlaneCommand(ViewModel.Facade,
                    planeToyViewModel.Toy,
                    GARSALIA.Core.IEnumerableExtensions.Yield(ViewModel.Toy));
            RunSync(command);
            // LastResult is checked only after RunSync and WaitForChanges have both returned. A
            // false result becomes a Failure-level ScriptCommandException that names the plane and
            // this feature.
            WaitForChanges();

            if (!command.LastResult)
            {
                throw new Actions.Base.ScriptCommandException(
                    "Unable to set projection plane '" + planeToyViewModel.Name.BindableText + "' for " + ViewModel.Name.BindableText,
                    Actions.Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
        }
    }

    /// <summary>
    /// Both casts throw InvalidCastException if the toy is not an ISetToleranceProvider or if its
    /// tolerance is not a SetToleranceDeviation.
    /// </summary>
    private GARSALIA.Core.ISetToleranceProvider ToleranceProvider => (GARSALIA.Core.ISetToleranceProvider)ViewModel.GetToy();

    private GARSALIA.Core.SetToleranceDeviation ToleranceDeviation => (GARSALIA.Core.SetToleranceDeviation)ToleranceProvider.GetTolerance();

    [Output("Fit Setting Tolerance (Low/High)", null, false)]
    public string Tolerance =>
        UI.BusinessLogic.Helpers.ToleranceLabelBuilder.GetToleranceString(ToleranceDeviation,
            new UI.BusinessLogic.Factory.DoubleDisplay.Tolerance.LengthToleranceDisplayFactory(CurrentFacade, null));

    [Parameter("Fit Setting High Tolerance.  Automatically sets UseHigh to True.", false)]
    public double FitHighTolerance
    {
        // Like FitLowTolerance, double.MinValue stands for "no tolerance" when GetTolerance
        // returns null.
        get => (ViewModel.Toy.GetTolerance()) is { } tol ? ConvertFromBuildingToDisplayLength(tol.Upper) : double.MinValue;

        set
        {
            // The display value is converted to building length first. NewSetHigh then derives new
            // limits from the current deviation with that high value, and one SetToleranceCommand
            // applies them.
            var building = ConvertToBuildingLength(value);
            var newLimits = ToleranceDeviation.NewSetHigh(building);
            var command = new UI.BusinessLogic.Commands.Tolerance.SetToleranceCommand(CurrentFacade, ToleranceProvider, newLimits);
            RunSync(command);
        }
    }

    [Parameter("Fit Setting Low Tolerance.  Automatically sets UseLow to True.", false)]
    public double FitLowTolerance
    {
        get
        {
            var tol = (ViewModel.Toy.GetTolerance());
            return tol != null ? ConvertFromBuildingToDisplayLength(tol.Lower) : double.MinValue;
        }

        set
        {
            // Mirrors the high setter: convert the value, call NewSetLow on the current deviation,
            // then run one SetToleranceCommand without waiting for changes.
            var building = ConvertToBuildingLength(value);
            var newLimits = ToleranceDeviation.NewSetLow(building);
            var command = new UI.BusinessLogic.Commands.Tolerance.SetToleranceCommand(CurrentFacade, ToleranceProvider, newLimits);
            RunSync(command);
        }
    }

    [ScriptableMethod("Set Fit Setting symmetric tolerance value.", false)]
    public void SetSymmetricTolerance(double symmetricVal)
    {
        var provider = (GARSALIA.Core.ISetToleranceProvider)ViewModel.GetToy();
        // Unlike the Fit setters, this does not read the current deviation. The new deviation is
        // built from the single converted value alone.
        var sym = GARSALIA.Core.SetToleranceDeviation.CreateSymmetric(ConvertToBuildingLength(symmetricVal));

        var cmd = new UI.BusinessLogic.Commands.Tolerance.SetToleranceCommand(CurrentFacade, provider, sym);
        RunSync(cmd);
    }

    /// <summary>
    /// Maximum Points to Use
    /// </summary>
    [Parameter("Maximum Points to Use", false)]
    public int MaxPoints
    {
        get => ViewModel.Toy.TypedBehavior.TypedSettings.MaxPointsToUse;
        set
        {
            var settings = ViewModel.Toy.TypedBehavior.TypedSettings;
            // The settings member is named as a string, so it must match the MaxPointsToUse
            // property that the getter reads. The toy is passed as the command's last argument,
            // alongside the settings object.
            var command = new UI.BusinessLogic.Commands.SetPropertyOrFieldCommand(ViewModel.Facade, settings, "MaxPointsToUse", value, ViewModel.GetToy())
            {
                Description = UI.Localization.Strings.Set + " " + UI.Localization.PropertyStrings.Max_Point_Count,
            };
            RunSync(command);
            WaitForChanges();
        }
    }

    /// <summary>
    /// Get path to actual
    /// </summary>
    [ScriptableMethod("Get path to actual", false)]
    public string GetActualPath()
    {
        // Returns null when the toy has no actual, because the call chain is null-conditional.
        return (ViewModel.Toy.GetActual())?.GetPath(false);
    }

    /// <summary>
    ///  Get path to nominal
    /// </summary>
    [ScriptableMethod("Get path to nominal", false)]
    public string GetNominalPath()
    {
        return (ViewModel.Toy.GetNominalOrComputedNominal())?.GetPath(false);
    }

    /// <summary>
    /// Feature criteria.  Displays values for specific criteria or all criteria.
    /// </summary>
    [ScriptableMethod("Feature criteria.  Displays values for specific criteria or all criteria.", false)]
    public IN_Criteria Criteria(string critTag = null, bool? isGDTCheck = null)
    {
        // With no tag, the wrapper covers all criteria and isGDTCheck is ignored. A tag replaces
        // it with a wrapper limited to that criterion.
        var critResult = new IN_Criteria(ViewModel);

        if (critTag != null)
        {
            critResult = new IN_Criteria(ViewModel, critTag, isGDTCheck);
        }

        return critResult;
    }
}
