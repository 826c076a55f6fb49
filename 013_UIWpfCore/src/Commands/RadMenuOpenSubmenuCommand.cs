using Telerik.Windows.Controls.RadialMenu;
using Telerik.Windows.Controls.RadialMenu.Commands;

namespace UI.WpfCore.Commands;

/// <summary>
/// Custom RadMenuCommand that opens RadMenu's submenu.
/// Unlike built-in commands, this command executes CommandService.ExecuteDefaultCommand
/// while keeping the thread that executes the command.
/// </summary>
public class RadMenuOpenSubmenuCommand : RadialMenuCommand
{
    public RadMenuOpenSubmenuCommand()
    {
        Id = CommandId.NavigateToView;
    }

    public override void Execute(object parameter)
    {
        // Expects a NavigateContext with MenuItemTarget set. Any other parameter throws on the
        // next line.
        var cntx = parameter as NavigateContext;
        var menuItem = cntx.MenuItemTarget;
        // Owner is taken from the target item's menu on every call, so it refers to the menu that
        // raised the command.
        Owner = menuItem.Menu;
        Owner.CommandService.ExecuteDefaultCommand(CommandId.NavigateToView, cntx);
    }

	public override bool CanExecute(object parameter)
	{
		return true;
	}
}
