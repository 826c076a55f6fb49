/*
 * Shared base for tolerance settings that choose between a user-defined tolerance and one derived
 * from general tolerance settings. ToleranceDefinedBy is the switch. ActiveTolerance is rebuilt on
 * each read. ToleranceDefinedBy raises PropertyChanged when it changes. The base also provides
 * serialization, copying, value-based Set and Equals over the three stored parts.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;

/// <summary>
/// The type parameters require the user-defined type to be usable as the active type, so the
/// user-defined tolerance can be returned directly as ActiveTolerance.
/// </summary>
[Blur("ToleranceSettingsBase"), DebuggerDisplay("ToleranceSettings, DefinedBy: {ToleranceDefinedBy}")]
public abstract class ToleranceSettingsBase<TActiveTolerance, TToleranceFromUser> : IToleranceSettingsBase<TActiveTolerance, TToleranceFromUser> where TActiveTolerance : class, IHighTolerance where TToleranceFromUser : class, TActiveTolerance, ISetHighTolerance
{
    private ToleranceDefinedBy _toleranceDefinedBy;

    protected ToleranceSettingsBase(BlurSerializer s)
    {
        // The read order matches Serialize: defined-by, then the user-defined tolerance, then the
        // general settings.
        _toleranceDefinedBy = s.Read<ToleranceDefinedBy>();
        UserDefinedTolerance = (TToleranceFromUser)s.ReadObject()!;
        GeneralToleranceSettings = (IGeneralToleranceSettings?)s.ReadObject()!;
    }

    protected ToleranceSettingsBase(IGeneralToleranceSettings generalToleranceSettings,
        TToleranceFromUser userDefinedTolerance)
    {
        UserDefinedTolerance = userDefinedTolerance;
        GeneralToleranceSettings = generalToleranceSettings;
    }

    /// <summary>
    /// Copies both held objects with MakeCopy, so the new settings share no mutable state with the
    /// source.
    /// </summary>
    protected ToleranceSettingsBase(ToleranceSettingsBase<TActiveTolerance, TToleranceFromUser> toleranceSettings)
    {
        ToleranceDefinedBy = toleranceSettings.ToleranceDefinedBy;
        UserDefinedTolerance = toleranceSettings.UserDefinedTolerance.MakeCopy();
        GeneralToleranceSettings = toleranceSettings.GeneralToleranceSettings.MakeCopy();
    }

    public virtual void Serialize(BlurSerializer s)
    {
        s.Write(ToleranceDefinedBy);
        s.Write(UserDefinedTolerance);
        s.Write(GeneralToleranceSettings);
    }

    /// <summary>
    /// Accepts only settings with the same generic arguments and throws InvalidOperationException
    /// otherwise. General settings are updated before the switch changes, so listeners notified by
    /// ToleranceDefinedBy already see the new general settings. The user-defined values follow.
    /// </summary>
    public void Set(IToleranceSettings toleranceSettings)
    {
        if (toleranceSettings is not ToleranceSettingsBase<TActiveTolerance, TToleranceFromUser> setter)
        {
            throw new InvalidOperationException();
        }

        GeneralToleranceSettings.Set(setter.GeneralToleranceSettings);
        ToleranceDefinedBy = setter.ToleranceDefinedBy;
        SetUserDefined(setter.UserDefinedTolerance);
    }

    public abstract void SetUserDefined(TToleranceFromUser toleranceFromUser);


    protected abstract TActiveTolerance CreateTolerance(IGeneralToleranceSettings settingsLength);

    /// <summary>
    /// Raises PropertyChanged only when the value actually changes, naming this property through
    /// CallerMemberName.
    /// </summary>
    public ToleranceDefinedBy ToleranceDefinedBy
    {
        get => _toleranceDefinedBy;
        set
        {
            if (value == _toleranceDefinedBy)
                return;
            _toleranceDefinedBy = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Has no setter, so Set and SetUserDefined change this object in place.
    /// </summary>
    public TToleranceFromUser UserDefinedTolerance { get; }

    public IGeneralToleranceSettings GeneralToleranceSettings { get; }


    /// <summary>
    /// Not cached: each read asks IsNominallyDefined again, so a change of ToleranceDefinedBy or of
    /// the general settings shows up at once.
    /// </summary>
    public TActiveTolerance ActiveTolerance => GetActiveTolerance();

    private TActiveTolerance GetActiveTolerance()
    {
        if (this.IsNominallyDefined())
        {
            return CreateTolerance(GeneralToleranceSettings);
        }
        else
        {
            return UserDefinedTolerance;
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    [NotifyPropertyChangedInvocator]
    private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Compares the switch plus both held objects by their own Equals.
    /// </summary>
    protected bool Equals(ToleranceSettingsBase<TActiveTolerance, TToleranceFromUser> other)
    {
        if (_toleranceDefinedBy != other._toleranceDefinedBy) return false;
        if (!UserDefinedTolerance.Equals(other.UserDefinedTolerance)) return false;
        if (!GeneralToleranceSettings.Equals(other.GeneralToleranceSettings)) return false;

        return true;
    }

    /// <summary>
    /// Requires exactly the same runtime type, so, for example, a form settings object never equals
    /// a deviation settings object.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((ToleranceSettingsBase<TActiveTolerance, TToleranceFromUser>)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Reads from the active tolerance, but always writes to the user-defined one.
    /// </summary>
    public double Upper
    {
        get => ActiveTolerance.Upper;
        set => UserDefinedTolerance.Upper = value;
    }

    ISetHighTolerance IToleranceSettings.UserDefinedTolerance => UserDefinedTolerance;
    IHighTolerance IToleranceSettings.ActiveTolerance => ActiveTolerance;
}
