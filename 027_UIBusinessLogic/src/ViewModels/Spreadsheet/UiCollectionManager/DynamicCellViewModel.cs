/*
 * Pairs a spreadsheet cell context with the dynamic data field shown in it, and converts between
 * that pair and key-value entries. DynamicCellViewModel equality looks only at Context, so two
 * view models for the same cell but different fields are equal. The wrapper's comparer for
 * unwrapped entries is stricter and needs both key and value to match.
 */
#region

using UI.BusinessLogic.ViewModels.UiCollection;
using UI.Interfaces;
using UI.Interfaces.Spreadsheet;

#endregion

namespace UI.BusinessLogic.ViewModels.Spreadsheet.UiCollectionManager;

public class DynamicCellViewModel(SpreadsheetCellContext context, IDynamicDataFieldWithInstance dynamicDataField)
{
    public SpreadsheetCellContext Context { get; } = context;

    public IDynamicDataFieldWithInstance DynamicDataField { get; } = dynamicDataField;

    public override string ToString()
    {
        return $"{nameof(Context)}: {Context}, {nameof(DynamicDataField)}: {DynamicDataField}";
    }

    /// <summary>
    /// Only the cell context counts; the data field is ignored.
    /// </summary>
    private bool Equals(DynamicCellViewModel other)
    {
        return Equals(Context, other.Context);
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Exact runtime type check, so an instance of a derived type never equals a base instance.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((DynamicCellViewModel)obj);
    }

    public override int GetHashCode()
    {
        // Hashes Context alone to stay consistent with Equals; a null context hashes to 0.
        return Context?.GetHashCode() ?? 0;
    }
}

public class DynamicCellViewModelWrapper : IWrapObject<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>, DynamicCellViewModel>
{
    public KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance> Unwrap(DynamicCellViewModel wrapped)
    {
        return new KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>(wrapped.Context, wrapped.DynamicDataField);
    }

    public DynamicCellViewModel Wrap(KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance> unwrapped)
    {
        return new DynamicCellViewModel(unwrapped.Key, unwrapped.Value);
    }

    public IEqualityComparer<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>> UnwrappedComparer =>
        SpreadsheetCellContextEqualityComparer.Instance;

    private class SpreadsheetCellContextEqualityComparer : IEqualityComparer<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>>
    {
        public static readonly SpreadsheetCellContextEqualityComparer Instance = new();

        private SpreadsheetCellContextEqualityComparer()
        {
        }

        public bool Equals(KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance> x,
            KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance> y)
        {
            // Both the cell context and the field must be equal, and the hash below combines both,
            // so the same cell holding a different field counts as a different entry.
            return x.Key.Equals(y.Key) && x.Value.Equals(y.Value);
        }

        public int GetHashCode(KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance> obj)
        {
            return HashCode.Combine(obj.Key, obj.Value);
        }
    }
}
