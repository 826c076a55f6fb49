/*
 * Produces a drop context, with or without headers according to showHeaders.
 */
namespace UI.Interfaces.Spreadsheet;

public interface IDropContextProvider
{
    IDropContext GetDropContext(bool showHeaders);
}
