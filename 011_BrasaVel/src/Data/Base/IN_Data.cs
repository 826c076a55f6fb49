/*
 * Wraps one project item's view model for scripts, located by its tree path through the given or
 * current facade. Every constructor except the parameterless and copy ones first calls Initialize,
 * which publishes this object on SetDataContextEvent. The Set* methods store the facade, output
 * and units. Later reads such as FindViewModel, Name, the conversions and WaitForChanges all use
 * that stored context. The copy constructor copies the context from another instance instead, and
 * warnings collect in a per-instance list that is also logged.
 */
using BrasaVel.Actions.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using Prism.Events;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace BrasaVel.Data.Base
{
    /// <summary>
    /// Script wrapper of a project item (its toy view model), found by its tree path. It takes the
    /// running script's facade and units, and converts between script units and building units.
    /// </summary>
    [ExposeToScripting("Project item, found by its path.")]
    public class IN_Data : ScriptableObject, IScriptingDataContext
    {
        /// <summary>
        /// Per instance and not copied by the copy constructor, so a copy starts with no warnings.
        /// </summary>
        private readonly List<string> _warnings = new List<string>();

        /// <summary>
        /// Does not call Initialize, so the facade and units stay unset until the Set* methods or
        /// properties fill them.
        /// </summary>
        public IN_Data()
        {
        }

        /// <summary>
        /// Takes the running script's context and wraps the item at the path (null if none).
        /// </summary>
        public IN_Data(string path)
        {
            // Initialize must come first because FindViewModel reads CurrentFacade.
            Initialize();
            Object = FindViewModel(path);
        }

        public IN_Data(IFacade facade, string path)
        {
            Initialize();
            // Set after Initialize, so the given facade replaces whatever facade the published
            // context supplied before the path lookup runs.
            CurrentFacade = facade;
            Object = FindViewModel(path);
        }

        public IN_Data(IToyViewModel viewModel)
        {
            Initialize();
            Object = viewModel;
            // Keeps the facade from Initialize when the view model or its Facade is null.
            CurrentFacade = viewModel?.Facade ?? CurrentFacade;
        }

        /// <summary>
        /// Wraps the same item, with the other object's facade and units.
        /// </summary>
        public IN_Data(IN_Data other)
        {
            // A null source gets a fresh context from Initialize and wraps no item.
            if (other == null)
            {
                Initialize();
                return;
            }
            // Initialize is not called here, so the event is not published and the whole context
            // comes from the source object.
            CurrentFacade = other.CurrentFacade;
            TokenSource = other.TokenSource;
            CurrentUnitTestId = other.CurrentUnitTestId;
            CurrentServiceOutput = other.CurrentServiceOutput;
            LengthUnit = other.LengthUnit;
            AngleUnit = other.AngleUnit;
            TemperatureUnit = other.TemperatureUnit;
            Object = other.Object;
        }

        /// <summary>
        /// Asks the running script for its context (facade, units, output).
        /// </summary>
        protected void Initialize()
        {
            IoC.GetInstance<IEventAggregator>().GetEvent<SetDataContextEvent>().Publish(this);
        }

        private IToyViewModel FindViewModel(string path)
        {
            // Returns null when nothing is found at the path. Otherwise it maps the toy to its
            // view model through the same facade that found it.
            var toy = FindCubbyForFacade(CurrentFacade, path)?.GetToy();
            return toy == null ? null : CurrentFacade.ViewModelManager.ViewModelForToy(toy);
        }

        /// <summary>
        /// The wrapped view model; null when the path named no item.
        /// </summary>
        public IToyViewModel Object { get; protected set; }

        /// <summary>
        /// True only when a view model is held and it still resolves to a toy.
        /// </summary>
        public bool Valid => Object?.GetToy() != null;

        [Output("Path of this item in the project tree.")]
        public string Path => Object?.GetToy()?.GetPath(false);

        [Output("The name of this item.")]
        public virtual string Name
        {
            get => GetName();
            // Renaming runs RenameToyCommand through RunSync and blocks until it ends, while
            // reading goes through the overridable GetName.
            set => RunSync(new RenameToyCommand(CurrentFacade, Object.GetToy(), value, true, false));
        }

        protected virtual string GetName() => Object?.GetToy()?.Name;

        public IFacade CurrentFacade { get; set; }

        public IFacade Facade => CurrentFacade;

        public CancellationTokenSource TokenSource { get; set; }

        public string CurrentUnitTestId { get; set; }

        protected ISupportScriptOutput CurrentServiceOutput { get; set; }

        protected UnitOfLength.UnitType LengthUnit { get; set; }

        protected UnitOfAngle.UnitType AngleUnit { get; set; }

        protected UnitOfTemperature.UnitType TemperatureUnit { get; set; }

        /// <summary>
        /// Joins entries with CRLF; for example, two AddWarning("x") calls give "WARNING:
        /// x\r\nWARNING: x".
        /// </summary>
        public string WarningsString => string.Join("\r\n", _warnings);

        public void SetFacade(IFacade facade)
        {
            CurrentFacade = facade;
        }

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

        public void AddWarning(string warningText)
        {
            // The same prefixed text is both stored for WarningsString and written to the script
            // log.
            _warnings.Add("WARNING: " + warningText);
            ScriptLogger.Log("WARNING: " + warningText);
        }

        /// <summary>
        /// Runs the command and blocks until it has finished.
        /// </summary>
        public new void RunSync(ICommandBase command)
        {
            // Declared with new, so it hides the inherited member and forwards to
            // ScriptableObject.RunSync.
            ScriptableObject.RunSync(command);
        }

        /// <summary>
        /// Runs a nested script command with this object's unit test id.
        /// </summary>
        public async Task RunScriptCmdSync(IScriptingCommand scriptCommand)
        {
            // Other IScriptingCommand kinds are skipped without error. A ScriptableCommand runs on
            // the thread pool and receives this object's unit test id.
            if (scriptCommand is ScriptableCommand command)
            {
                await Task.Run(() => command.Run(CurrentUnitTestId));
            }
        }

        protected void WaitForChanges()
        {
            WaitForChangesInternal(CurrentFacade);
        }

        /// <summary>
        /// Waits on the given facade, or on the current one when none is given.
        /// </summary>
        protected void WaitForChanges(IFacade facade)
        {
            // A null facade means the current facade is waited on, the same as the parameterless
            // overload.
            WaitForChangesInternal(facade ?? CurrentFacade);
        }

        #region Unit conversion

        /// <summary>
        /// Each conversion passes the current facade together with both the length and the angle
        /// unit settings. Calling the Set* methods between conversions therefore changes later
        /// results.
        /// </summary>
        public double ConvertToBuildingLength(double dispVal) => ConvertToBuildingLength(CurrentFacade, LengthUnit, AngleUnit, dispVal);

        public double ConvertToBuildingAngle(double dispVal) => ConvertToBuildingAngle(CurrentFacade, LengthUnit, AngleUnit, dispVal);

        public NVector3 ConvertToBuildingCoordinate(NVector3 dispCoord) => ConvertToBuildingCoordinate(CurrentFacade, LengthUnit, AngleUnit, dispCoord);

        public NVector3 ConvertToBuildingUnitVector(NVector3 dispVal) => ConvertToBuildingUnitVector(CurrentFacade, LengthUnit, AngleUnit, dispVal);

        public NAngleVector ConvertToBuildingAngleVector(NAngleVector dispAngle) => ConvertToBuildingAngleVector(CurrentFacade, LengthUnit, AngleUnit, dispAngle);

        public NTransform ConvertToBuildingTransform(NTransform dispVal) => ConvertToBuildingTransform(CurrentFacade, LengthUnit, AngleUnit, dispVal);

        public double ConvertFromBuildingToDisplayLength(double bldgVal) => ConvertFromBuildingToDisplayLength(CurrentFacade, LengthUnit, AngleUnit, bldgVal);

        public double ConvertFromBuildingToDisplayAngle(double bldgVal) => ConvertFromBuildingToDisplayAngle(CurrentFacade, LengthUnit, AngleUnit, bldgVal);

        public NTransform ConvertFromBuildingToDisplayTransform(NTransform bldgVal) => ConvertFromBuildingToDisplayTransform(CurrentFacade, LengthUnit, AngleUnit, bldgVal);

        public NVector3 ConvertFromBuildingToDisplayCoordinate(NVector3 bldgCoord) => ConvertFromBuildingToDisplayCoordinate(CurrentFacade, LengthUnit, AngleUnit, bldgCoord);

        public NVector3 ConvertFromBuildingToDisplayUnitVector(NVector3 bldgUnitVec) => ConvertFromBuildingToDisplayUnitVector(CurrentFacade, LengthUnit, AngleUnit, bldgUnitVec);

        public double? ConvertFromBuildingToDisplayTemperature(double? bldgVal)
        {
            // A null reading stays null. Any other value is converted from the building's
            // temperature units to this object's TemperatureUnit.
            return bldgVal.HasValue
                ? UnitOfTemperature.Convert(bldgVal.Value, CurrentFacade.Building.Converter.BuildingUnits.TemperatureUnits, TemperatureUnit)
                : null;
        }

        #endregion
    }
}
