/*
 * Presents a single enum value as a checkable menu item. Its title, checked state and command all
 * come from delegates supplied by its owner.
 */
using System;
using System.Threading.Tasks;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public class EnumUserActionItemWrapper<T> : CheckableUserAction where T : Enum 
{
    private readonly T _item;
    private readonly Predicate<T> _isSelected;
    private readonly Func<T, UI.Interfaces.Commands.Base.ICommandBase?> _onSelected;
    private readonly Func<T, string> _getLocalizedName;

    public EnumUserActionItemWrapper(
        IFacade? facade,
        T item,
        Predicate<T> isSelected,
        Func<T, UI.Interfaces.Commands.Base.ICommandBase?> onSelected,
        Func<T, string> getLocalizedName) : base(facade!)
    {
        _item = item;
        _isSelected = isSelected;
        _onSelected = onSelected;
        _getLocalizedName = getLocalizedName;
    }

    protected override async Task OnExecute()
    {
        // Asks the owner for the command that applies this value, then awaits its Run.
        await _onSelected.Invoke(_item)!.Run();
    }

    public override string MenuTitle => _getLocalizedName.Invoke(_item);

    /// <summary>
    /// Recomputed on every read, so the check mark follows the current selection.
    /// </summary>
    public override bool IsChecked => _isSelected.Invoke(_item);
}
