using UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.DropContext.Composite;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.Provider;

/// <summary>
/// Returns A List of 1+ IDropContextProvider per tables that would be drawn.
///
/// For example, Named 1D grid will always return 1 table since  its normal calculator ui is dimension-values confined to a single table .  See NamedGrid provider for thisUI
/// However the default Calculator ui is <dimension-values ui> and <calculate ui> in seperate tables
/// So Calc would return 2 tables in its list of IDropContextProviders
///
/// Note that some tables like Named1DGrid Values table contain childrens from nested groups, and hence is considered droppable elements thus being included in the drop context.
/// However the children contained in the DimensionValues confined to a single table call CalcUI will also return another droppable table because its not a child of Named1DGrid
///
/// 1. NamedGrid table (DO HEADERABLE)
/// │  ┌────────────────────────────────────────────────────────┐
/// │  │ Headers Rows (Each row is its own context)             │ ← From its own HeaderableDropContextProvider is used to differentiate between contexts.
/// │  ├────────────────────────────────────────────────────────┤
/// │  │ Static Fields Table                                    │ ← Contains All StaticFields (Use HeaderableDropContextProvider to differentiate between contexts of Multi Row Contexts)
/// │  ├────────────────────────────────────────────────────────┤
/// │  │ Droppable Objects                                      │ ← Look at Children Droppable Objects
/// │  ├────────────────────────                              ──┤
/// │  │        2. Calc Table   (NONE-HEADERABLE)               │ ← Child IDropContextProvider group.  The CalcUI will also return its own droppable table since CalcUi's DimensionValues are not contained within a single table .
/// │  │    ┌─────────────────────────────────────────────────  │
/// │    Internal Contexts:
/// │    │ Headers Rows and Contexts
/// │    │ Table Fields Table
/// │    ├───────────────────────────────────────────────── ────┤
/// │    │ Droppable Objects                                   │ ← Back to layer 1 to interpret its chidlren if any
/// │    ├─────────────────────────                         ────┤
/// │    │ 3.  Output ( NONE-HEADERABLE)                       │ ← Child IDropContextProvider group Also will have its own multiple contexts (Only 1 item from option lists)
/// │    └─────────────────────────────────────────────────    │
/// └────────────────────────────────────────────────────────────
///
/// 2. CalcUI Table (DO HEADERABLE)
/// │  ┌────────────────────────────────────────────────────────┐
/// │  │ Headers Rows (Each row is its own context)             │ ← From its own HeaderableDropContextProvider is used to differentiate between contexts.
/// │  ├────────────────────────────────────────────────────────┤
/// │  │ Field Items (Contains All StaticFields)                │ ← Contains All StaticFields (Use HeaderableDropContextProvider to differentiate between contexts of Multi Row Contexts)
/// │  ├────────────────────────────────────────────────────────┤
/// │  │ Droppable Objects                                      │ ← Look at Children Droppable Objects
/// │  ├────────────────────────────────────────────────────────┤
/// │  │      None                                              │ ← CalcUI has none to interpret
/// └────────────────────────────────
/// </summary>
public class GroupDropContextProvider : IGroupDropContextProvider
{
    /// <summary>
    /// Mixed list of nested groups and plain fields; other item kinds are ignored.
    /// </summary>
    private readonly List<IDynamicData> _itemsWithDropContext;

    public GroupDropContextProvider(List<IDynamicData> itemsWithDropContext)
    {
        _itemsWithDropContext = itemsWithDropContext;
    }

    public IDropContext GetDropContext(bool showHeaders)
    {
        // This will groupfield which might be used in calculator. Calculator has multiple tables.
        if (AllDroppableTables.Count == 1)
        {
            return AllDroppableTables[0].GetDropContext(showHeaders);
        }

        return new CompositeDropContext(
            AllDroppableTables.Select(d =>
                d.GetDropContext(showHeaders)).ToList());
    }

    private List<IDropContextProvider>? _allDroppableTables;

    /// <summary>
    /// Cached after first use; nested group tables are read once at that point and later changes to
    /// them or to the items are not picked up.
    /// </summary>
    public List<IDropContextProvider> AllDroppableTables => _allDroppableTables ??= GetAllDroppableTables();

    private List<IDropContextProvider> GetAllDroppableTables()
    {
        List<IDynamicDataField> staticFields = [];
        List<IDropContextProvider> innerTables = [];

        // Nested groups add their own tables, which may themselves be flattened from deeper
        // groups, while plain fields are pooled for this level.
        foreach (var d in _itemsWithDropContext)
        {
            // Use the group tables
            if (d is IDynamicDataGroup group)
            {
                innerTables.AddRange(group.DropContextProvider.AllDroppableTables);
            }
            // Collect the staticFields
            else if (d is IDynamicDataField field)
            {
                staticFields.Add(field);
            }
        }

        // A Table Containing ALL Static Fields
        List<IDropContextProvider> tables = [.. innerTables];
        // With no static fields no empty table is added; with no items at all the list is empty
        // and GetDropContext returns an empty composite.
        if (staticFields.Any())
        {
            var staticDataFieldsTable = HeaderableDropContextProvider.CreateWithOneHeaderRow(staticFields);
            tables.Add(staticDataFieldsTable);
        }


        return tables;
    }
}
