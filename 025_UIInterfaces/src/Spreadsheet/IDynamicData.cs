/*
 * The common base of dynamic data fields and groups, exposing only a name.
 */
namespace UI.Interfaces.Spreadsheet;

public interface IDynamicData
{
    string Name { get; }
}
