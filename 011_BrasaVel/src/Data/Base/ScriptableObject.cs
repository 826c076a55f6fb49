/*
 * Static helpers that scripts and script commands call, with no instance state. The script log and
 * the Python set-up text are each created once and shared by every caller. Every unit conversion
 * reads the converter of the facade's building: values going to the building are scaled by the
 * length factor and then placed by the working frame, and values coming back take the reverse path
 * through !WorkingFrameRef. Angles convert between the angle units alone, with no frame.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Prism.Events;
using UI.Injection;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace BrasaVel.Data.Base
{
    /// <summary>
    /// Base of the script data objects, with the shared helpers of scripts and script commands:
    /// the script log, the Python set-up text, cubby lookup and conversion between the script's
    /// units (relative to the working frame) and building units.
    /// </summary>
    public abstract class ScriptableObject
    {
        /// <summary>
        /// Resolved from the IoC container on first use of ScriptLogger and reused afterwards.
        /// </summary>
        private static IScriptOutputLogger _scriptLogger;

        /// <summary>
        /// The script output log; its Receiver is the running script's output (see SetLogger).
        /// </summary>
        public static IScriptOutputLogger ScriptLogger => _scriptLogger ??= IoC.GetInstance<IScriptOutputLogger>();

        /// <summary>
        /// Python run before every script: loads this assembly and imports every BrasaVel namespace.
        /// </summary>
        public static string ScriptSetup { get; } = BuildScriptSetup();

        /// <summary>
        /// The receiver is held by the single shared logger, so only one script's output can be
        /// connected at a time; TerminateLogger disconnects it.
        /// </summary>
        public static void SetLogger(ISupportScriptOutput receiver)
        {
            ScriptLogger.Receiver = receiver;
        }

        public static void TerminateLogger()
        {
            ScriptLogger.Receiver = null;
        }

        /// <summary>
        /// Runs once, when ScriptSetup is initialised.
        /// </summary>
        private static string BuildScriptSetup()
        {
            var asm = typeof(ScriptableObject).Assembly;
            // Types in the global namespace give a null namespace and are skipped; Distinct and
            // OrderBy give one sorted import line per BrasaVel namespace, so the text is the same
            // on every run.
            var imports = asm.GetTypes().Select(t => t.Namespace).Where(n => n != null && n.StartsWith("BrasaVel"))
                             .Distinct().OrderBy(n => n).Select(n => $"from {n} import *\n");
            // The clr reference to this assembly comes before the imports, because the "from …
            // import *" lines need it.
            return $"import clr\nclr.AddReference(\"{asm.GetName().Name}\")\nfrom System.Collections.Generic import List\n" + string.Concat(imports);
        }

        /// <summary>
        /// The cubby at the path in the facade's building, or null.
        /// </summary>
        public static Cubby FindCubbyForFacade(IFacade facade, string cubbyPath)
        {
            // A blank path returns null without touching the building; a null facade or building
            // also gives null.
            return string.IsNullOrWhiteSpace(cubbyPath) ? null : facade?.Building?.FindCubby(cubbyPath);
        }

        public static void WaitForChangesInternal(IFacade facade)
        {
            facade?.WaitForBuildingChangeQueueToCatchUp();
        }

        /// <summary>
        /// Runs the command and blocks until it has finished.
        /// </summary>
        public static void RunSync(ICommandBase command)
        {
            // Runs on the thread pool and blocks the caller; a failure of the command surfaces
            // from Wait wrapped in an AggregateException.
            Task.Run(command.Run).Wait();
        }

        /// <summary>
        /// Has the scripting service parse parameters.CommandString; returns the parameters with
        /// the command type, inputs and outputs filled in (CommandType stays null if none matched).
        /// </summary>
        public static IAutomationParameters GetAutomationParameters(IAutomationParameters parameters)
        {
            // The event subscribers fill in the object during Publish; the same object is then
            // returned with whatever they wrote.
            IoC.GetInstance<IEventAggregator>().GetEvent<AutomationParamsEvent>().Publish(parameters);
            return parameters;
        }

        public static List<IN_NVector> ConvertFromInspireTypeListToScriptTypeList(object vectors)
        {
            // The argument must be a sequence of NVector3, or the cast throws.
            return ((IEnumerable<NVector3>)vectors).Select(v => new IN_NVector(v.x, v.y, v.z)).ToList();
        }

        #region Unit conversion

        private static DisplayConverter Converter(IFacade facade) => facade.Building.Converter;

        /// <summary>
        /// Only length and angle come from the script; pressure, temperature and time are copied
        /// from the building, so a Convert between this profile and BuildingUnits changes only
        /// length and angle.
        /// </summary>
        private static UnitsProfile ScriptUnits(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits)
        {
            var b = Converter(facade).BuildingUnits;
            return new UnitsProfile(lengthUnits, angleUnits, b.PressureUnits, b.TemperatureUnits, b.TimeUnits);
        }

        private static double LengthFactor(IFacade facade, UnitOfLength.UnitType lengthUnits, bool toBuilding)
        {
            var b = Converter(facade).BuildingUnits.LengthUnits;
            // The two directions pass the units in swapped order; the result is the multiplier for
            // a value, e.g. 25 in the script's units becomes 25 × factor in building units.
            return toBuilding ? UnitOfLength.GetConversionFactor(lengthUnits, b) : UnitOfLength.GetConversionFactor(b, lengthUnits);
        }

        public static double ConvertToBuildingLength(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, double dispVal)
        {
            return dispVal * LengthFactor(facade, lengthUnits, true);
        }

        public static double ConvertToBuildingAngle(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, double dispVal)
        {
            return UnitOfAngle.Convert(dispVal, angleUnits, Converter(facade).BuildingUnits.AngleUnits);
        }

        public static NVector3 ConvertToBuildingCoordinate(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, NVector3 dispCoord)
        {
            // Scaled to building length first, then placed by the working frame.
            return Converter(facade).WorkingFrameRef * (dispCoord * LengthFactor(facade, lengthUnits, true));
        }

        public static NVector3 ConvertToBuildingUnitVector(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, NVector3 dispVal)
        {
            // Only MultiplyRot and no length factor, so a direction is turned but keeps its
            // length.
            return Converter(facade).WorkingFrameRef.MultiplyRot(dispVal);
        }

        public static NAngleVector ConvertToBuildingAngleVector(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, NAngleVector dispAngle)
        {
            var result = dispAngle.MakeCopy();
            result.Convert(ScriptUnits(facade, lengthUnits, angleUnits), Converter(facade).BuildingUnits);
            return result;
        }

        public static NTransform ConvertToBuildingTransform(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, NTransform dispVal)
        {
            var result = dispVal.MakeCopy();
            result.ScaleTranslation(LengthFactor(facade, lengthUnits, true));
            return new NTransform(Converter(facade).WorkingFrameRef * result);
        }

        public static double ConvertFromBuildingToDisplayLength(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, double bldgVal)
        {
            return bldgVal * LengthFactor(facade, lengthUnits, false);
        }

        /// <summary>
        /// The checks whose tolerance zone, in the script's units, equals the tolerance to match.
        /// </summary>
        public static List<GDTCheckToy> MatchCheckToTolerance(IFacade facade, List<GDTCheckToy> checks, double toleranceToMatch, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits)
        {
            // Only basic-tolerance checks can match; other check kinds are dropped, and the input
            // order is kept. Each zone is converted to the script's length before the comparison
            // within tolerance.
            return checks.Where(c => c is GDTCheckBasicTolToy tolCheck
                && ConvertFromBuildingToDisplayLength(facade, lengthUnits, angleUnits, tolCheck.ToleranceZone).IsEqualWithinTolerance(toleranceToMatch)).ToList();
        }

        public static double ConvertFromBuildingToDisplayAngle(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, double bldgVal)
        {
            return UnitOfAngle.Convert(bldgVal, Converter(facade).BuildingUnits.AngleUnits, angleUnits);
        }

        public static NTransform ConvertFromBuildingToDisplayTransform(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, NTransform bldgVal)
        {
            var result = new NTransform((!Converter(facade).WorkingFrameRef) * bldgVal);
            result.ScaleTranslation(LengthFactor(facade, lengthUnits, false));
            return result;
        }

        public static NVector3 ConvertFromBuildingToDisplayCoordinate(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, NVector3 bldgCoord)
        {
            // The mirror of ConvertToBuildingCoordinate: the frame is removed with
            // !WorkingFrameRef first, then the value is scaled to script length.
            return ((!Converter(facade).WorkingFrameRef) * bldgCoord) * LengthFactor(facade, lengthUnits, false);
        }

        public static NVector3 ConvertFromBuildingToDisplayUnitVector(IFacade facade, UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits, NVector3 bldgUnitVec)
        {
            return (!Converter(facade).WorkingFrameRef).MultiplyRot(bldgUnitVec);
        }

        #endregion
    }
}
