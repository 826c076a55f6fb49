using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Input;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using UnitOfAngle = GARSALIA.Core.UnitOfAngle.UnitType;
using UnitOfLength = GARSALIA.Core.UnitOfLength.UnitType;
using UnitOfPressure = GARSALIA.Core.UnitOfPressure.UnitType;
using UnitOfTemperature = GARSALIA.Core.UnitOfTemperature.UnitType;

namespace UI.Navigation.ViewModels.Dialog;

/// <summary>
/// Used to change the units the application is displaying. Is also used
/// to as the profile for default settings
/// </summary>
public class UnitsOptionsViewModel : ViewModelBase
{
    /// <summary>
    /// What is showing
    /// </summary>
    public bool ShowDefaultSettings { get;  }
    private readonly IDisplayFormatter _displayFormatter;
    private readonly ChangeTracker _changeTracker;

    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="displayFormatter"></param>
    /// <param name="showDefaultSettings"></param>
    public UnitsOptionsViewModel(IDisplayFormatter displayFormatter, bool showDefaultSettings) : 
        base(true,true, true, true)
    {
        // The tracker records the formatter's unit and decimal values so OnCancel can put them
        // back; every edited property must be in this list or cancelling will not restore it.
        _changeTracker = new ChangeTracker();
        ShowDefaultSettings = showDefaultSettings;
        _displayFormatter = displayFormatter;
        _changeTracker.RegisterForChanges(_displayFormatter, new List<string>
        {
            nameof(IDisplayFormatter.LengthUnits), 
            nameof(IDisplayFormatter.AngleUnits), 
            nameof(IDisplayFormatter.TemperatureUnits),
            nameof(IDisplayFormatter.PressureUnits),
            nameof(IDisplayFormatter.LengthDecimalsDisplayed),
            nameof(IDisplayFormatter.AngleDecimalsDisplayed),
            nameof(IDisplayFormatter.TemperatureDecimalsDisplayed),
            nameof(IDisplayFormatter.PressureDecimalsDisplayed),
            nameof(IDisplayFormatter.ScaleDecimalsDisplayed),
            nameof(IDisplayFormatter.UnitlessDecimalsDisplayed)
        });
        LengthUnits = CreateLengthUnitsSelector(displayFormatter);
        // Decimal editors write through a reflected property accessor, so one helper serves every
        // decimal setting; the nameof keeps the name tied to the real member.
        LengthDecimals = CreateUnitIterator(() => Facade,
            () => PropertyStrings.Length_Decimals, displayFormatter.GetPropOrField(nameof(DisplayFormatter.LengthDecimalsDisplayed)), displayFormatter);
        AngleUnits = new SelectableValue<UnitOfAngle>(false,
            () => GetOrderedAngleUnits, () => displayFormatter.AngleUnits,
            () => PropertyStrings.Angle)
        {
            OnUserChanged = () =>
            {
                displayFormatter.AngleUnits = AngleUnits.CurrentSelection;
                return default;
            },
            NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate()
        };
        AngleDecimals = CreateUnitIterator(() => Facade,
            () => PropertyStrings.Angle_Decimals, displayFormatter.GetPropOrField(nameof(DisplayFormatter.AngleDecimalsDisplayed)), displayFormatter);
        TemperatureUnits = new SelectableValue<GARSALIA.Core.UnitOfTemperature.UnitType>(false,
            () => GetOrderedTemperatureUnits, () => displayFormatter.TemperatureUnits,
            () => PropertyStrings.Temperature)
        {
            OnUserChanged = () =>
            {
                displayFormatter.TemperatureUnits = TemperatureUnits.CurrentSelection;
                return default;
            },
            NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate()
           
        };
        TempDecimals = CreateUnitIterator(() => Facade,
            () => PropertyStrings.Temp_Decimals, displayFormatter.GetPropOrField(nameof(DisplayFormatter.TemperatureDecimalsDisplayed)), displayFormatter);
        PressureUnits = new SelectableValue<UnitOfPressure>(false,
            () => GetOrderedPressueUnits, () => displayFormatter.PressureUnits,
            () => PropertyStrings.Pressure)
        {
            OnUserChanged = () =>
            {
                displayFormatter.PressureUnits = PressureUnits.CurrentSelection;
                return default;
            },
            NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate()
            
        };
        PressureDecimals = CreateUnitIterator(() => Facade, 
            () => PropertyStrings.Pressure_Decimals, displayFormatter.GetPropOrField(nameof(DisplayFormatter.PressureDecimalsDisplayed)), displayFormatter);
        ScaleDecimals = CreateUnitIterator(() => Facade, 
            () => PropertyStrings.Scale_Decimals, displayFormatter.GetPropOrField(nameof(DisplayFormatter.ScaleDecimalsDisplayed)), displayFormatter);
        UnitlessDecimals = CreateUnitIterator(() => Facade, 
            () => PropertyStrings.Unitless_Decimals, displayFormatter.GetPropOrField(nameof(DisplayFormatter.UnitlessDecimalsDisplayed)), displayFormatter);
    }

	/// <summary>
	/// Creates an iterator for a decimal places setting of the display formatter
	/// </summary>
	/// <param name="facade"></param>
	/// <param name="label"></param>
	/// <param name="property"></param>
	/// <param name="formatter"></param>
	/// <returns></returns>
	private static IntIterator CreateUnitIterator(Func<IFacade> facade, Func<string> label, 
        IPropFieldEx property, IDisplayFormatter formatter)
    {
	    // The range 0 to 14 bounds every decimal setting; values outside it are limited by the
	    // IntValue, and both the typed value and the iterator steps write to the same formatter
	    // property.
	    var temp = new IntValue(facade, label)
	    {
		    DataSource = () => (int)property.GetValue(formatter),
		    MinValue = 0,
		    MaxValue = 14,
		    CommandWhenChanged = value =>
		    {
			    property.SetValue(formatter, value);
			    return default;
		    }
	    };
	    return new IntIterator(facade, temp, value => property.SetValue(formatter, value));
    }

    /// <summary>
    /// The command run to create the Length Unit Selector
    /// </summary>
    /// <param name="displayFormatter">The display formatter to apply the changes to</param>
    /// <returns>The Length Unit Selector</returns>
    public static SelectableValue<UnitOfLength> CreateLengthUnitsSelector(IDisplayFormatter displayFormatter)
    {
        // Static so the length dialog can build the same selector over a formatter of its own;
        // unlike the other selectors it applies the change through CommandWhenChanged, not
        // OnUserChanged.
        var toReturn =  new SelectableValue<UnitOfLength>(false,
            () => GetOrderedLengthUnits, () => displayFormatter.LengthUnits,
            () => Strings.Length)
        {
            NamerFunc = v => EnumHelper.GetLocalizationKey(v).Translate(),
            CommandWhenChanged = newVal =>
            {
                displayFormatter.LengthUnits = newVal;
                return default;
            }
        };

        return toReturn;
    }

    /// <summary>
    /// Since this can be used as a display option profile, we need to revert display settings when
    /// user moves away from it
    /// </summary>
    public void OnCancel()
    {
        // Restores the values recorded by the change tracker, undoing edits made through this view
        // model.
        _changeTracker.ResetChanges();
    }

    /// <inheritdoc />
    protected override void OnDispose()
    {
        base.OnDispose();
        // Disposed after the base so tracked change notifications are dropped only once the view
        // model is torn down.
        _changeTracker.Dispose();
    }

    /// <summary>
    /// Show this header if it's showing the menu commands
    /// </summary>
    public string Header => _displayFormatter is ApplicationSettings ? PropertyStrings.Default_Units_and_Display_Decimal_Places : PropertyStrings.Units_and_Display_Decimal_Places;

    /// <summary>
    /// Get Lengths in display order
    /// </summary>
    public static List<UnitOfLength> GetOrderedLengthUnits =>
    [
        UnitOfLength.Feet, UnitOfLength.Inches, UnitOfLength.FractionalInch, UnitOfLength.Meters, UnitOfLength.Millimeters, UnitOfLength.Microns
    ];

    /// <summary>
    /// Get Angles in display order
    /// </summary>
    public static List<UnitOfAngle> GetOrderedAngleUnits =>
        [UnitOfAngle.Degrees, UnitOfAngle.Arcminutes, UnitOfAngle.Arcseconds, UnitOfAngle.Radians, UnitOfAngle.Gons];

    /// <summary>
    /// Get temperatures in display order
    /// </summary>
    public static List<UnitOfTemperature> GetOrderedTemperatureUnits => [UnitOfTemperature.Fahrenheit, UnitOfTemperature.Celsius];

    /// <summary>
    /// Get Pressures in display order
    /// </summary>
    public static List<UnitOfPressure> GetOrderedPressueUnits =>
        [UnitOfPressure.Pascal, UnitOfPressure.Bar, UnitOfPressure.Micron, UnitOfPressure.InchesOfMercury, UnitOfPressure.Psi];

    /// <summary>
    /// Brings up the Default Unit options to change the default display settings
    /// </summary>
    public static ICommand OnShowDefaultUnitsView => new AsyncDelegateCommand(
        async _ =>
        {
            // The dialog is awaited and disposed here, so it lives only as long as it is shown.
            var defaultDialogVm = new DefaultUnitsProfileViewModel();
            await defaultDialogVm.Show();
            defaultDialogVm.Dispose();
        });

    /// <summary>
    /// Units to use for lengths
    /// </summary>
    [Refreshable]
    public SelectableValue<UnitOfLength> LengthUnits { get;  }

    /// <summary>
    /// Units to use for angles
    /// </summary>
    [Refreshable]
    public SelectableValue<UnitOfAngle> AngleUnits { get; }

    /// <summary>
    /// What to use for temperatures
    /// </summary>
    [Refreshable]
    public SelectableValue<UnitOfTemperature> TemperatureUnits { get;  }

    /// <summary>
    /// What to use for pressures
    /// </summary>
    [Refreshable]
    public SelectableValue<UnitOfPressure> PressureUnits { get; }

    /// <summary>
    /// How many decimals to use in lengths
    /// </summary>
    [Refreshable]
    public IntIterator LengthDecimals { get; }

    /// <summary>
    /// How many decimals to use in angles
    /// </summary>
    [Refreshable]
    public IntIterator AngleDecimals { get; }

    /// <summary>
    /// How many decimals to use in temperatures
    /// </summary>
    [Refreshable]
    public IntIterator TempDecimals { get; }

    /// <summary>
    /// How many decimals to use in Pressures
    /// </summary>
    [Refreshable]
    public IntIterator PressureDecimals { get; }

    /// <summary>
    /// How many decimals to use in scales
    /// </summary>
    [Refreshable]
    public IntIterator ScaleDecimals { get; }

    /// <summary>
    /// How many decimals to use in unitless numbers
    /// </summary>
    [Refreshable]
    public IntIterator UnitlessDecimals { get; }
}
