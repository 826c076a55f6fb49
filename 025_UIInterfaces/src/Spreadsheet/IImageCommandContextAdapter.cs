/*
 * Identifies a spreadsheet image by id, tells whether it contains a cell, and flags whether it is
 * being added or removed.
 */
namespace UI.Interfaces.Spreadsheet;

public interface IImageCommandContextAdapter
{
    bool ContainsCell(SpreadsheetCellContext imageCellContext);

    bool BeingAdded { get; }

    bool BeingRemoved { get; }

    int ImageId { get; }
}
