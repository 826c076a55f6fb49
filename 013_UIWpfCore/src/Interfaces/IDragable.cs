/*
 * Describes a drag source: the type it offers and removal of an item.
 */
using System;

namespace UI.WpfCore.Interfaces;

internal interface IDragable
{
    Type DataType { get; }

    void Remove(object i);
}
