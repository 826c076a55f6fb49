/*
 * Wraps one power object of an instrument for binding, exposing its level, charging and fault
 * state plus a two-line caption. Each getter reads the wrapped object live, so ProcessorRefresh
 * raises change for all of them, and the instrument name is marked for the base refresh.
 */
using System;
using System.Globalization;
using GARSALIA.Instruments;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments;

public class PowerObjectWrapper : RefreshableVmBase
{
    private readonly IFacade _facade;
    private readonly Func<ITextValue> _instrumentsName;

    public PowerObjectWrapper(IFacade facade, PowerObject powerObject, Func<ITextValue> instrumentsName)
    {
        _facade = facade;
        PowerObject = powerObject;
        _instrumentsName = instrumentsName;
    }

    public PowerObject PowerObject { get; }

    public double PowerLevel => PowerObject.PowerLevel;

    public bool IsCharging => PowerObject.IsCharging;

    /// <summary>
    /// Only the Error power type counts as a battery problem.
    /// </summary>
    public bool HasBatteryProblem => PowerObject.PowerType == PowerType.Error;

    public string Name
    {
        get
        {
            var name = PowerObject.Name.Translate();
            name += "\n"; // Insert newline
            // The level is rounded to a whole number in the current culture, e.g. 73.6 becomes
            // "74".
            var batteryPower = Math.Round(PowerObject.PowerLevel).ToString("F0", CultureInfo.CurrentCulture);
            // Accumulator and Battery add the formatted power line with the number, and Error puts
            // the error text in place of the number. PoE adds a fixed text, and any other type
            // leaves only the name and the trailing newline.
            switch (PowerObject.PowerType)
            {
                case PowerType.Accumulator:
                    name += string.Format(Strings._0__, string.Format(PropertyStrings.BatteryPower___0_, batteryPower));
                    break;
                case PowerType.Error:
                    name += string.Format(PropertyStrings.BatteryPower___0_, PropertyStrings.Error);
                    break;
                case PowerType.PoE:
                    name += PropertyStrings.Power_Over_Ethernet;
                    break;
                case PowerType.Battery:
                    name += string.Format(Strings._0__, string.Format(PropertyStrings.BatteryPower___0_, batteryPower));
                    break;
            }

            return name;
        }
    }

    /// <summary>
    /// Calls the delegate on each read, so it follows the instrument's current name.
    /// </summary>
    [Refreshable]
    public ITextValue InstrumentName => _instrumentsName();

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        RaisePropertyChanged(nameof(PowerLevel));
        RaisePropertyChanged(nameof(IsCharging));
        RaisePropertyChanged(nameof(HasBatteryProblem));
        RaisePropertyChanged(nameof(Name));
    }
}
