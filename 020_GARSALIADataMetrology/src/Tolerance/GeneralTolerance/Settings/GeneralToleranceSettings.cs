/*
 * Holds the general tolerance choice for one feature: a tolerance class name, a tolerance table
 * and an optional source of the nominal value, and turns them into a tolerance on request.
 * GetTolerance lazily builds a ToleranceFromTableHelper around the current table. It then asks the
 * helper for the tolerance that matches the provider's nominal value and the class name. Replacing
 * the table drops that helper, so the next lookup uses the new table, while the class and provider
 * are passed in fresh on every lookup. Changes to ToleranceClass and ToleranceTable raise
 * PropertyChanged, and BlurSerializer writes and reads the three settings in a fixed order.
 */
namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Settings;

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Tolerance;
using ToleranceTables;
using ToleranceFromNominalValue.ToleranceFromTableHelper;

[Blur("GeneralToleranceSettings"),
    System.Diagnostics.DebuggerDisplay("GeneralToleranceSettings, NominalProvider={NominalValueProvider}, ToleranceClass={_toleranceClass}")]
public class GeneralToleranceSettings : IGeneralToleranceSettings, INotifyPropertyChanged
{
    private INominalValueProvider? _nominalValueProvider;
    private string _toleranceClass;
    private IToleranceTable _toleranceTable;
    /// <summary>
    /// Built on the first GetTolerance call, cleared when ToleranceTable is assigned, and never
    /// serialized.
    /// </summary>
    private ToleranceFromTableHelper? _toleranceTableHelper;

    /// <summary>
    /// Reads class, table and provider in the same order Serialize writes them; changing one order
    /// without the other misaligns the stream.
    /// </summary>
    protected GeneralToleranceSettings(BlurSerializer s)
    {
        _toleranceClass = s.ReadString();
        _toleranceTable = (IToleranceTable)s.ReadObject();
        _nominalValueProvider = (INominalValueProvider?)s.ReadObject();
    }

    public void Serialize(BlurSerializer s)
    {
        s.Write(_toleranceClass);
        s.Write(_toleranceTable);
        s.Write(_nominalValueProvider);
    }

    protected GeneralToleranceSettings(string toleranceClass, IToleranceTable toleranceTable, INominalValueProvider? nominalValueProvider)
    {
        _nominalValueProvider = nominalValueProvider;
        _toleranceClass = toleranceClass;
        _toleranceTable = toleranceTable;
    }

    public GeneralToleranceSettings(GeneralToleranceSettings t) : this(t.ToleranceClass, t.ToleranceTable, t.NominalValueProvider)
    {
    }

    /// <summary>
    /// The enum overloads store the enum member name, e.g. LengthAndAngleToleranceClass.Medium
    /// becomes "Medium", which is the string later handed to the table lookup.
    /// </summary>
    public GeneralToleranceSettings(LengthAndAngleToleranceClass tolClass, LengthAndAngleToleranceTable tolTable, INominalValueProvider? nominalValueProvider)
        : this(TolClassToString(tolClass), tolTable, nominalValueProvider)
    {
    }

    public GeneralToleranceSettings(FormAndPositionToleranceClass tolClass, FormAndPositionToleranceTable tolTable, INominalValueProvider? nominalValueProvider)
        : this(TolClassToString(tolClass), tolTable, nominalValueProvider)
    {
    }

    private static string TolClassToString<TTol>(TTol tolClass) where TTol : Enum => tolClass.ToString();

    public string ToleranceClass
    {
        get => _toleranceClass;
        set
        {
            // An equal string raises nothing. The helper is kept because its cache compares the
            // class on every lookup.
            if (Equals(value, _toleranceClass)) return;
            _toleranceClass = value;
            OnPropertyChanged();
        }
    }

    [CanBeNull]
    public INominalValueProvider? NominalValueProvider
    {
        get => _nominalValueProvider;
        // Raises no PropertyChanged and keeps the helper, since GetTolerance passes the current
        // provider on every call.
        set => _nominalValueProvider = value;
    }

    public IToleranceTable ToleranceTable
    {
        get => _toleranceTable;
        set
        {
            if (Equals(value, _toleranceTable)) return;
            _toleranceTable = value;
            _toleranceTableHelper = null;
            OnPropertyChanged();
        }
    }

    public IHighTolerance GetTolerance()
    {
        // The helper captures the table at the moment it is created. Assigning ToleranceTable
        // clears it, so the next lookup rebuilds it with the new table.
        if (_toleranceTableHelper == null)
            _toleranceTableHelper = new ToleranceFromTableHelper(_toleranceTable);

        return _toleranceTableHelper.GetTolerance(NominalValueProvider, ToleranceClass);
    }

    public void Set(IGeneralToleranceSettings generalToleranceSettings)
    {
        // Only GeneralToleranceSettings instances, subclasses included, are copied; any other
        // implementation leaves this object unchanged. Going through the setters raises change
        // events, and it clears the helper when the table differs.
        if (generalToleranceSettings is GeneralToleranceSettings settings)
        {
            NominalValueProvider = settings.NominalValueProvider;
            ToleranceClass = settings.ToleranceClass;
            ToleranceTable = settings.ToleranceTable;
        }
    }

    private static bool NominalValueProvidersAreEqual(INominalValueProvider? a, INominalValueProvider? b)
    {
        // Two nulls are equal. A null first provider never equals a non-null one, because the
        // null-conditional gives null, not true.
        if (ReferenceEquals(a, b))
            return true;
        return a?.Equals(b) == true;
    }
    
    protected bool Equals(GeneralToleranceSettings other)
    {
        if (!NominalValueProvidersAreEqual(_nominalValueProvider, other._nominalValueProvider))
            return false;
        // Ordinal string comparison, so "Medium" and "medium" differ.
        if (!_toleranceClass.Equals(other._toleranceClass))
            return false;
        if (!_toleranceTable.Equals(other._toleranceTable))
            return false;
        return true;
    }
    public override bool Equals(object? obj)
    {
        if (obj is null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        // The exact runtime types must match, so a subclass never equals a base instance with the
        // same fields.
        if (obj.GetType() != GetType())
            return false;
        return Equals((GeneralToleranceSettings)obj);
    }

    public override int GetHashCode() => base.GetHashCode();

    public event PropertyChangedEventHandler? PropertyChanged;

    [NotifyPropertyChangedInvocator]
    private void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
