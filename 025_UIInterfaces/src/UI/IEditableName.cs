/*
 * An item whose name can be edited. It takes a set-only context and accepts or cancels the edit.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces.UI;

public interface IEditableName
{
    ICubbyViewModel NameContext { set; }

    void AcceptOrCancelEdit();
}
