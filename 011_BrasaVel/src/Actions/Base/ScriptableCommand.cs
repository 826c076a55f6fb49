/*
 * The base for script commands. It holds the facade, the script output service, the current
 * length, angle and temperature units, and a list of warnings. Each conversion method passes the
 * current facade and the length and angle units to ScriptableObject, so SetFacade and the unit
 * setters must be called before any conversion. Run is left abstract, and ScriptingCommand
 * supplies it.
 */
#region

using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using GARSALIA.Core;
using UI.Localization;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using static GARSALIA.Core.UnitOfAngle;
using static GARSALIA.Core.UnitOfLength;
using static GARSALIA.Core.UnitOfTemperature;

#endregion

namespace BrasaVel.Actions.Base;

public abstract class ScriptableCommand:
    IScriptingDataContext
{
    #region Protected Fields

    /// <summary>
    /// Warnings build up across calls. AddWarning prefixes each one with "WARNING: ", and
    /// WarningsString joins them with CRLF, so warnings "a" and "b" give "WARNING: a\r\nWARNING:
    /// b", while no warnings give an empty string.
    /// </summary>
    protected readonly List<string> _warnings = new List<string>();

    #endregion

    #region IDataContext Members

    [Run("Execute command. Returns scripting command.")]
    public abstract ScriptableCommand Run();
    public abstract ScriptableCommand Run(string unitTestId);

    public void SetFacade(IFacade facade)
    {
        CurrentFacade = facade;
    }

    /// <summary>
    /// ScriptingCommand.Run compares this id with the output service's id to decide whether to
    /// execute outside an active script run.
    /// </summary>
    public string CurrentUnitTestId { get; set; }

    public void SetExecutionServiceOutput(ISupportScriptOutput svcOutput)
    {
        CurrentServiceOutput = svcOutput;
    }
    public void SetLengthUnits(UnitOfLength.UnitType lengthUnits)
    {
        LengthUnit = lengthUnits;
    }

    public void SetAngleUnits(UnitOfAngle.UnitType angleUnits)
    {
        AngleUnit = angleUnits;
    }

    public void SetTemperatureUnits(UnitOfTemperature.UnitType temperatureUnits)
    {
        TemperatureUnit = temperatureUnits;
    }
    /// <summary>
    /// Converts from the script's display units to building units. Both the length and angle units
    /// are passed even when only one is relevant.
    /// </summary>
    public double ConvertToBuildingLength(double dispVal)
    {
        return ScriptableObject.ConvertToBuildingLength(CurrentFacade, LengthUnit, AngleUnit, dispVal);
    }

    public double ConvertToBuildingAngle(double dispVal)
    {
        return ScriptableObject.ConvertToBuildingAngle(CurrentFacade, LengthUnit, AngleUnit, dispVal);
    }

    public NVector3 ConvertToBuildingCoordinate(NVector3 dispCoord)
    {
        return ScriptableObject.ConvertToBuildingCoordinate(CurrentFacade, LengthUnit, AngleUnit, dispCoord);
    }

    public NVector3 ConvertToBuildingUnitVector(NVector3 dispVal)
    {
        return ScriptableObject.ConvertToBuildingUnitVector(CurrentFacade, LengthUnit, AngleUnit, dispVal);
    }

    public NAngleVector ConvertToBuildingAngleVector(NAngleVector dispAngle)
    {
        return ScriptableObject.ConvertToBuildingAngleVector(CurrentFacade, LengthUnit, AngleUnit, dispAngle);
    }

    public NTransform ConvertToBuildingTransform(NTransform dispVal)
    {
        return ScriptableObject.ConvertToBuildingTransform(CurrentFacade, LengthUnit, AngleUnit, dispVal);
    }

    /// <summary>
    /// The reverse direction, from building units back to the display units set on this command.
    /// </summary>
    public double ConvertFromBuildingToDisplayLength(double bldgVal)
    {
        return ScriptableObject.ConvertFromBuildingToDisplayLength(CurrentFacade, LengthUnit, AngleUnit, bldgVal);
    }

    public double ConvertFromBuildingToDisplayAngle(double bldgVal)
    {
        return ScriptableObject.ConvertFromBuildingToDisplayAngle(CurrentFacade, LengthUnit, AngleUnit, bldgVal);
    }

    public NTransform ConvertFromBuildingToDisplayTransform(NTransform bldgVal)
    {
        return ScriptableObject.ConvertFromBuildingToDisplayTransform(CurrentFacade, LengthUnit, AngleUnit, bldgVal);
    }

    public NVector3 ConvertFromBuildingToDisplayCoordinate(NVector3 bldgCoord)
    {
        return ScriptableObject.ConvertFromBuildingToDisplayCoordinate(CurrentFacade, LengthUnit, AngleUnit,
            bldgCoord);
    }

    public NVector3 ConvertFromBuildingToDisplayUnitVector(NVector3 bldgUnitVec)
    {
        return ScriptableObject.ConvertFromBuildingToDisplayUnitVector(CurrentFacade, LengthUnit, AngleUnit,
            bldgUnitVec);
    }

    public void AddWarning(string warningText)
    {
        _warnings.Add("WARNING: " + warningText);
    }
    /// <summary>
    /// Any generated warnings from the objects collection 
    /// </summary>
    public string WarningsString => _warnings.Any() ? string.Join("\r\n", _warnings) : string.Empty;

    #endregion

    #region Public Properties

    /// <summary>
    /// ScriptingCommand.Run reads its Executing flag before running, so it has to be set through
    /// SetExecutionServiceOutput first.
    /// </summary>
    protected ISupportScriptOutput CurrentServiceOutput { get; set; }

    public IFacade CurrentFacade { get; set; }

    /// <summary>
    /// ScriptingCommandWithFacade cancels this source before opening or creating a file.
    /// </summary>
    public CancellationTokenSource TokenSource { get; set; }

    /// <summary>
    /// The building.
    /// </summary>
    protected MetrologyBuilding CurrentBuilding => CurrentFacade?.Building;

    /// <summary>
    /// These units are set through the Set*Units methods and read by every conversion method.
    /// </summary>
    protected UnitOfLength.UnitType LengthUnit { get; set; }

    protected UnitOfAngle.UnitType AngleUnit { get; set; }

    protected UnitOfTemperature.UnitType TemperatureUnit { get; set; }

    /// <summary>
    /// Declared virtual so that derived commands can report success from their own state.
    /// </summary>
    public virtual bool ExecutedSuccessfully { get; protected set; }

    public virtual bool IsMultiConstructor => false;

    /// <summary>
    /// Specifies the parameter constructor to be used when multiple constructors are available.
    /// </summary>
    public string? PreferredConstructor { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Resolves a cubby path against the current facade.
    /// </summary>
    public Cubby FindCubby(string cubbyPath)
    {
        return ScriptableObject.FindCubbyForFacade(CurrentFacade, cubbyPath);
    }

    /// <summary>
    /// Derived commands call this after running or harvesting, so the facade's pending changes are
    /// settled before results are read.
    /// </summary>
    protected virtual void WaitForChanges()
    {
        ScriptableObject.WaitForChangesInternal(CurrentFacade);
    }

    #endregion
}
