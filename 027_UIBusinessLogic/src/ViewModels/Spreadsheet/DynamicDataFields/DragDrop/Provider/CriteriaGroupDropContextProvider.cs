using UI.BusinessLogic.ViewModels.DynamicFields;
using UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.DropContext.Composite;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.Provider;

/// <summary>
/// Always 1 Table For this class.  This is used for criteria with criteria and headers rows.
///
///             This is an example of grabbable table for a criteria group with multiple drop contexts
///             ┌─────────────── DynamicEntityViewModel  ───────────────┬──────────────── DynamicEntityViewModel  ────────────┐
///             ┌─              DynamicComplexDimensionGroup           ─┬────────────────── DynamicComplexDimension   ────────┐
///             ┌───────────── DynamicScalarDimension ────────────┬────────────────── DynamicScalarDimension───────────────────┐
///             DynamicCalculatorField(Header) │DynamicCalculatorField(Header) │DynamicCalculatorField(Header) │ DynamicCalculatorField(Header)│
///             DynamicCalculatorField         │DynamicCalculatorField         │DynamicCalculatorField         │ DynamicCalculatorField        │
///             DynamicCalculatorField(Header) │DynamicCalculatorField(Header) │DynamicCalculatorField(Header) │DynamicCalculatorField(Header) │
///             DynamicCalculatorField         │DynamicCalculatorField         │DynamicCalculatorField         │DynamicCalculatorField         │
///             DynamicCalculatorField         │DynamicCalculatorField         │DynamicCalculatorField         │DynamicCalculatorField         │
/// </summary>
public class CriteriaGroupDropContextProvider : IGroupDropContextProvider
{
    /// <summary>
    /// Criteria rows that together form the single table this provider describes.
    /// </summary>
    private readonly List<CriteriaRowDynamicDataFieldGroup> _itemsWithDropContext;

    public CriteriaGroupDropContextProvider(List<CriteriaRowDynamicDataFieldGroup> itemsWithDropContext)
    {
        _itemsWithDropContext = itemsWithDropContext;
    }

    /// <summary>
    /// Even with one table the result is wrapped in a composite, unlike GroupDropContextProvider,
    /// which returns a single table's context directly.
    /// </summary>
    public IDropContext GetDropContext(bool showHeaders)
    {
        // There will be no need to create multiple drop contexts here because a drop context that
        // contains all static and header rows is sufficient for drag and drop.  Though in the future
        // we may want more options when table headers are off.
        return new CompositeDropContext(
            AllDroppableTables.Select(d =>
                d.GetDropContext(showHeaders)).ToList());
    }

    private List<IDropContextProvider>? _allDroppableTables;

    /// <summary>
    /// Built on first access and cached, so later changes to the criteria list are not reflected.
    /// </summary>
    public List<IDropContextProvider> AllDroppableTables => _allDroppableTables ??= GetAllDroppableTables();

    private List<IDropContextProvider> GetAllDroppableTables()
    {
        return
        [
            HeaderableDropContextProvider.CreateCriteriaWithHeaders(_itemsWithDropContext),
        ];
    }
}
