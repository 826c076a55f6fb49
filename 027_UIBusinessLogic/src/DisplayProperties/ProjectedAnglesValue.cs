/*
 * Shows a three-component angle vector from the data source as three get-only text properties, X,
 * Y and Z, each read from a DisplayProjectedAngles made by the building's converter. OnRefresh
 * replaces DisplayValue, and its setter notifies all three texts. Each text shows the
 * multiple-values watermark when its own flag is set, the raw number while its field has focus,
 * and the formatted angle otherwise. X uses the inherited RepresentsDifferentValues flag, while Y
 * and Z use RepresentsDifferentValues2 and RepresentsDifferentValues3, so a multi-selection can
 * differ per component.
 */
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using NAngleVector = GARSALIA.Core.NAngleVector;
using NVector3 = GARSALIA.Core.NVector3;

namespace UI.BusinessLogic.DisplayProperties;

public class ProjectedAnglesValue : DataValue<NVector3>
{
    private readonly IFacade _facade;
    private DisplayProjectedAngles _displayValue;
    private bool _representsDifferentValues2;
    private bool _representsDifferentValues3;
    private bool _hasFocusX;
    private bool _hasFocusY;
    private bool _hasFocusZ;

    public ProjectedAnglesValue(
        IFacade facade,
        Func<string> label,
        DisplayPropertyTooltip tooltip)
        : base(label, tooltip)
    {
        _facade = facade;
    }

    /// <summary>
    /// Read through the facade on every access rather than cached, so the current building's
    /// converter is always the one used.
    /// </summary>
    private DisplayConverter Converter => _facade.Building.Converter;

    /// <summary>
    /// Declared with new, so code holding a base-class reference reads the inherited DisplayValue
    /// and not this one.
    /// </summary>
    public new DisplayProjectedAngles DisplayValue
    {
        get => _displayValue;
        set
        {
            _displayValue = value;
            RaisePropertyChanged(nameof(BindableTextX));
            RaisePropertyChanged(nameof(BindableTextY));
            RaisePropertyChanged(nameof(BindableTextZ));
        }
    }

    public bool RepresentsDifferentValues2
    {
        get => _representsDifferentValues2;
        set
        {
            _representsDifferentValues2 = value;
            RaisePropertyChanged(nameof(RepresentsDifferentValues2));
            RaisePropertyChanged(nameof(WatermarkText2));
        }
    }

    /// <summary>
    /// When the components agree, the watermark is the shared null text.
    /// </summary>
    public virtual string WatermarkText2 => RepresentsDifferentValues2
        ? MultipleWatermark
        : DisplayTypeBase.NullText;

    public bool RepresentsDifferentValues3
    {
        get => _representsDifferentValues3;
        set
        {
            _representsDifferentValues3 = value;
            RaisePropertyChanged(nameof(RepresentsDifferentValues3));
            RaisePropertyChanged(nameof(WatermarkText3));
        }
    }

    public virtual string WatermarkText3 => RepresentsDifferentValues3
        ? MultipleWatermark
        : DisplayTypeBase.NullText;

    /// <summary>
    /// Prints up to 13 decimals with trailing zeros dropped, for example 1.5 as "1.5" and 2.0 as
    /// "2", using the current culture's separator; null gives the null text.
    /// </summary>
    protected static string RawValueString(double? rawValue) => rawValue?.ToString("0.#############") ??
                                                                DisplayTypeBase.NullText;

    public bool HasFocusX
    {
        get => _hasFocusX;
        set
        {
            // Each axis tracks focus separately and re-notifies only its own text when focus
            // actually changes.
            if (value == _hasFocusX)
            {
                return;
            }

            _hasFocusX = value;
            RaisePropertyChanged(nameof(BindableTextX));
        }
    }

    public bool HasFocusY
    {
        get => _hasFocusY;
        set
        {
            if (value == _hasFocusY)
            {
                return;
            }

            _hasFocusY = value;
            RaisePropertyChanged(nameof(BindableTextY));
        }
    }

    public bool HasFocusZ
    {
        get => _hasFocusZ;
        set
        {
            if (value == _hasFocusZ)
            {
                return;
            }

            _hasFocusZ = value;
            RaisePropertyChanged(nameof(BindableTextZ));
        }
    }

    /// <summary>
    /// X is tied to the inherited multiple-values flag, unlike Y and Z.
    /// </summary>
    public string BindableTextX =>
        RepresentsDifferentValues
            ? MultipleWatermark
            : HasFocusX
                ? RawValueString(DisplayValue?.Value?.rX)
                : DisplayValue?.DisplayValueRx;

    public string BindableTextY =>
        RepresentsDifferentValues2
            ? MultipleWatermark
            : HasFocusY
                ? RawValueString(DisplayValue?.Value?.rY)
                : DisplayValue?.DisplayValueRy;

    public string BindableTextZ =>
        RepresentsDifferentValues3
            ? MultipleWatermark
            : HasFocusZ
                ? RawValueString(DisplayValue?.Value?.rZ)
                : DisplayValue?.DisplayValueRz;

    protected override void OnRefresh()
    {
        base.OnRefresh();
        DisplayValue = Converter.ToDisplayProjectedAngles(DataSource());
    }

    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        // Formatted angle text depends on culture, so all three texts are re-read.
        RaisePropertyChanged(nameof(BindableTextX));
        RaisePropertyChanged(nameof(BindableTextY));
        RaisePropertyChanged(nameof(BindableTextZ));
    }
}
