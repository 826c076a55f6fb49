/*
 * Lets a dialog expose whether a drag is underway and an optional position list.
 */
using System.Collections.Generic;

namespace UI.WpfCore.Interfaces;

public interface IDialogWithDragableOptions
{
    bool InDrag { get; set; }
    List<int>? DragPos { get; set; }
}
