/*
 * A drop context that also returns its header rows as a list of integers.
 */
namespace UI.Interfaces.Spreadsheet;

public interface IDropContextWithHeader : IDropContext
{
    List<int> GetHeaderRows();
}
