/*
 * Sets a script's working units for length, angle and temperature and offers autocomplete lists of
 * valid unit names. Helper builds each list from the members of an enum, using the member name as
 * the value and its translated full name as the description. RunTask parses the three strings back
 * into the same enum types by name, so every suggested value parses. After validation it logs a
 * notice for each unit that differs, then publishes a SetScriptUnitsEvent with the three parsed
 * units through the event aggregator.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using Prism.Events;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Actions
{
    [ExposeToScripting(Description = "Sets script working units.")]
    public class IN_SetScriptUnits : ScriptingCommand
    {
        [Input("Script working length unit", order: 0, required:true)]
        public string ScriptLengthUnit { get; set; }

        [Input("Script working angle unit", order: 1, required: true)]
        public string ScriptAngleUnit { get; set; }

        /// <summary>
        /// The property defaults to the name of the enum's default (zero-valued) member, so scripts
        /// may omit temperature; the constructor below instead defaults to the string "Fahrenheit".
        /// </summary>
        [Input("Script working temperature unit", 2, false, "Fahrenheit")]
        public string ScriptTemperatureUnit { get; set; } = System.Enum.GetName(typeof(UnitOfTemperature.UnitType), default(UnitOfTemperature.UnitType));
        public IN_SetScriptUnits()
        {
        }

        /// <summary>
        /// The temperature string from this constructor still has to parse as a
        /// UnitOfTemperature.UnitType member in RunTask.
        /// </summary>
        public IN_SetScriptUnits(string lengthUnit, string angleUnit, string temperatureUnit = "Fahrenheit")
        {
            ScriptLengthUnit = lengthUnit;
            ScriptAngleUnit = angleUnit;
            ScriptTemperatureUnit = temperatureUnit;
        }

        [AutoCompleteAttribute()]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            if (propertyName == "ScriptLengthUnit")
            {
                var units = new AutoCompleteItem(typeof(string));
                // Every defined member is listed in enum order. The Value is the exact name
                // RunTask parses, and the Description is only for display.
                var lenthUnits = System.Enum.GetValues(typeof(UnitOfLength.UnitType)).Cast<UnitOfLength.UnitType>().ToList();
                units.AddRange(lenthUnits.Select(i => new ValueDetail
                {
                    Value = System.Enum.GetName(typeof(UnitOfLength.UnitType), i),
                    Description = EnumHelper.GetLocalizationKey(i, abbreviated: false).Translate()
                }));

                var results = new AutoCompleteItems
                {
                    units
                };
                return results;
            }
            else if (propertyName == "ScriptAngleUnit")
            {
                var units = new AutoCompleteItem(typeof(string));
                var angleUnits = System.Enum.GetValues(typeof(UnitOfAngle.UnitType)).Cast<UnitOfAngle.UnitType>().ToList();
                units.AddRange(angleUnits.Select(i => new ValueDetail
                {
                    Value = System.Enum.GetName(typeof(UnitOfAngle.UnitType), i),
                    Description = EnumHelper.GetLocalizationKey(i, abbreviated: false).Translate()
                }));

                var results = new AutoCompleteItems
                {
                    units
                };
                return results;
            }
            else if (propertyName == "ScriptTemperatureUnit")
            {
                var units = new AutoCompleteItem(typeof(string));
                var tempUnits = System.Enum.GetValues(typeof(UnitOfTemperature.UnitType)).Cast<UnitOfTemperature.UnitType>().ToList();
                units.AddRange(tempUnits.Select(i => new ValueDetail
                {
                    Value = System.Enum.GetName(typeof(UnitOfTemperature.UnitType), i),
                    Description = EnumHelper.GetLocalizationKey(i, abbreviated: false).Translate()
                }));

                var results = new AutoCompleteItems
                {
                    units
                };
                return results;
            }
            return null;
        }

        protected override async Task RunTask()
        {
            // Only length and angle are checked for blank values here; a blank temperature falls
            // through and fails at its own parse step below.
            if (string.IsNullOrWhiteSpace(ScriptLengthUnit) || string.IsNullOrWhiteSpace(ScriptAngleUnit))
            {
                throw new ScriptCommandException("LengthUnit and AngleUnit must be provided.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            // Enum.TryParse without ignoreCase needs the exact name casing, and it also accepts a
            // numeric string.
            if (!System.Enum.TryParse(ScriptLengthUnit, out UnitOfLength.UnitType lUnit))
            {
                throw new ScriptCommandException($"Length unit \"{ScriptLengthUnit}\" is not a valid unit of length.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (!System.Enum.TryParse(ScriptAngleUnit, out UnitOfAngle.UnitType aUnit))
            {
                throw new ScriptCommandException($"Angle unit \"{ScriptAngleUnit}\" is not a valid unit of angle.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            if (!System.Enum.TryParse(ScriptTemperatureUnit, out UnitOfTemperature.UnitType tUnit))
            {
                throw new ScriptCommandException($"Temperature unit \"{ScriptTemperatureUnit}\" is not a valid unit of temperature.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            // A notice is logged when the display formatter's length unit differs from LengthUnit,
            // or when the requested unit differs from it. Angle and temperature follow the same
            // rule. These notices only log; the event below is published in every case.
            if (CurrentFacade.Building.Converter.DisplayFormatter.LengthUnits != LengthUnit || lUnit != LengthUnit)
            {
                ScriptableObject.ScriptLogger.Log($"*** SCRIPT OUTPUT LENGTH UNITS WILL BE {lUnit} ***");
            }
            if (CurrentFacade.Building.Converter.DisplayFormatter.AngleUnits != AngleUnit || aUnit != AngleUnit)
            {
                ScriptableObject.ScriptLogger.Log($"*** SCRIPT OUTPUT ANGLE UNITS WILL BE {aUnit} ***");
            }
            if (CurrentFacade.Building.Converter.DisplayFormatter.TemperatureUnits != TemperatureUnit || tUnit != TemperatureUnit)
            {
                ScriptableObject.ScriptLogger.Log($"*** SCRIPT OUTPUT TEMPERATURE UNITS WILL BE {tUnit} ***");
            }            

            var _eventAggregator = IoC.GetInstance<IEventAggregator>();
            // The parsed units are published as enum values, not the input strings.
            _eventAggregator.GetEvent<SetScriptUnitsEvent>().Publish(new ScriptUnitsPayload { LengthUnits = lUnit, AngleUnits = aUnit, TemperatureUnits = tUnit });
        }
    }
}
