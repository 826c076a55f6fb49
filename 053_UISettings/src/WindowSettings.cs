/*
 * Holds a window's position, size and maximized state as nullable values that can be saved and
 * restored with the serializer and that raise property change notifications when changed.
 * Serialize and the protected reading constructor handle the five fields in the same order: top,
 * left, width, height, maximized.
 */
using GARSALIA.Core;
using UI.Settings.Base;

namespace UI.Settings;
[Blur("WindowSettings")]
public class WindowSettings : SettingsViewModelBase, IBlurSerializable
{
    /// <summary>
    /// Coordinate changes within this tolerance count as no change, so no notification is raised.
    /// </summary>
    private const double TOLERANCE = 1e-14;

    private double? _top;
    private double? _left;
    private double? _width;
    private double? _height;
    private bool? _isMaximized;

    public WindowSettings() { }
    protected WindowSettings(BlurSerializer s)
    {
        // Reads in the same order that Serialize writes.
        _top = s.ReadNullable<double>();
        _left = s.ReadNullable<double>();
        _width = s.ReadNullable<double>();
        _height = s.ReadNullable<double>();
        _isMaximized = s.ReadNullable<bool>();
    }

    public void Serialize(BlurSerializer s)
    {
        s.Write(_top);
        s.Write(_left);
        s.Write(_width);
        s.Write(_height);
        s.Write(_isMaximized);
    }

    public double? Top
    {
        get => _top;
        set
        {
            // A value equal within tolerance returns early, so setting the current position again
            // raises no notification.
            if (value.IsEqualWithinTolerance(_top, TOLERANCE)) return;
            _top = value;
            RaisePropertyChanged();
        }
    }
    public double? Left
    {
        get => _left;
        set
        {
            if (value.IsEqualWithinTolerance(_left, TOLERANCE)) return;
            _left = value;
            RaisePropertyChanged();
        }
    }
    public double? Width
    {
        get => _width;
        set
        {
            if (value.IsEqualWithinTolerance(_width, TOLERANCE)) return;
            _width = value;
            RaisePropertyChanged();
        }
    }

    public double? Height
    {
        get => _height;
        set
        {
            if (value.IsEqualWithinTolerance(_height, TOLERANCE)) return;
            _height = value;
            RaisePropertyChanged();
        }
    }

    public bool? IsMaximized
    {
        get => _isMaximized;
        set
        {
            // With lifted equality, null equals null, so setting null again is also ignored.
            if (value == _isMaximized) return;
            _isMaximized = value;
            RaisePropertyChanged();
        }
    }
}
