/*
 * Adds one header row above another drop context. Row 0 returns the header fields, and every other
 * row is shifted up by one and forwarded to the wrapped context. WithoutHeaders exposes the
 * wrapped context unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.DropContext;

public class DropContextWithHeaders : IDropContextWithHeader
{
    private readonly IDropContext _withoutHeaders;
    private readonly IReadOnlyList<IDynamicDataField> _headers;

    public DropContextWithHeaders(IDropContext withoutHeaders, IReadOnlyList<IDynamicDataField> headers)
    {
        // Headers must be non-empty, contain no nulls, and match the wrapped context's Columns
        // exactly, so each column gets one header. For a BaseDropContext, Columns is the length of
        // its longest row.
        if (withoutHeaders == null || headers == null)
        {
            throw new ArgumentNullException("Does not support null args");
        }

        if (!headers.Any())
        {
            throw new ArgumentException("Headers collection cannot be empty", nameof(headers));
        }

        if (headers.Any(h => h == null))
        {
            throw new ArgumentException("Headers collection cannot contain null elements", nameof(headers));
        }

        if (headers.Count != withoutHeaders.Columns)
        {
            throw new ArgumentException($"Header count ({headers.Count}) must match " +
                                        $"the number of columns in the base context ({withoutHeaders.Columns})",
                nameof(headers));
        }

        _withoutHeaders = withoutHeaders;
        _headers = headers;
    }

    /// <summary>
    /// One extra row for the headers; 3 data rows give a Rows value of 4.
    /// </summary>
    public int Rows => _withoutHeaders.Rows + 1;
    public int Columns => _withoutHeaders.Columns;

    public IDynamicDataField GetFieldForPosition(int row, int column)
    {
        if (row == 0 && column < _headers.Count)
        {
            return _headers[column];
        }

        // Data rows are offset by one, so row 5 here reads row 4 of the wrapped context.
        return _withoutHeaders.GetFieldForPosition(row - 1, column);
    }

    /// <summary>
    /// Only row 0 holds headers, and a new list is built on each call.
    /// </summary>
    public List<int> GetHeaderRows()
    {
        return new List<int>
        {
            0
        };
    }

    public IDropContext WithoutHeaders => _withoutHeaders;
}
