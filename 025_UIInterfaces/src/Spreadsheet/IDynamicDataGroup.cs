/*
 * A named group of dynamic data items, which is itself a read-only collection of them, tagged with
 * a field group and a drop-context provider.
 */
namespace UI.Interfaces.Spreadsheet;

public interface IDynamicDataGroup : IDynamicData, IDropContextProvider, IReadOnlyCollection<IDynamicData>
{
    IReadOnlyList<IDynamicData> Fields { get; }

    DynamicDataFieldGroup FieldGroup { get; }

    IGroupDropContextProvider DropContextProvider { get; }
}
