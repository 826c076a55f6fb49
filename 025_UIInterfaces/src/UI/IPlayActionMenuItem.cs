/*
 * A bindable menu entry with a title, a user action and nested sub-items. It reacts to culture
 * changes and can raise a property change.
 */
using System.ComponentModel;
using UI.Interfaces.Commands.Base;

namespace UI.Interfaces.UI;

public interface IPlayActionMenuItem : INotifyPropertyChanged
{
    string MenuTitle { get; }

    IUserAction Action { get; set; }

    List<IPlayActionMenuItem> SubMenuItems { get; set; }

    /// <summary>
    /// CallerMemberName fills in propertyName with the calling member's name when the argument is
    /// left out.
    /// </summary>
    void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null);
    void OnCultureChanged();
}
