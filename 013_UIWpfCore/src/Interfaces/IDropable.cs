/*
 * Describes a drop target for DataType; index is -1 when omitted.
 */
namespace UI.WpfCore.Interfaces;

internal interface IDropable
{
    Type DataType { get; }

    void Drop(object data, int index = -1);
}
