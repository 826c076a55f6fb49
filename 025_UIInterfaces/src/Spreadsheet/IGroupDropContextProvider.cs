/*
 * Gives a group's drop context and the list of droppable table providers.
 */
namespace UI.Interfaces.Spreadsheet;

public interface IGroupDropContextProvider
{
    IDropContext GetDropContext(bool showHeaders);

    List<IDropContextProvider> AllDroppableTables { get; }
}
