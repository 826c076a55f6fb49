using UI.Interfaces.Data;

namespace UI.Interfaces.Commands.Base;

/// <summary>
/// A command with menu text, tooltip, icon and culture-change handling.
/// </summary>
public interface IUserAction : IAsyncCommand, ICultureChanged
{
	string MenuTitle { get; }

	string Tooltip { get; }

	string InputGestureText { get; }

	string IconResource { get;}

	int Priority { get; }

	/// <summary>
	/// A very annoying workaround.  Since the DataGridRows are reused, the VMs don't refelect the most recent state (hence the cause for this requirement).  The activity
	/// <see cref="ComponentVmsHaveChanged"/> will ensure that the datagrids vms have the same exact instance.
	/// </summary>
	List<ICubbyViewModel>? OverrideSelection { get; set; }

	/// <summary>
	/// Nullable; an action may exist before a facade is set.
	/// </summary>
	IFacade? Facade { get; set; }
}
/// <summary>
/// Adds child actions for menus that open a sub-menu.
/// </summary>
public interface IUserActionWithSubMenuItems : IUserAction
{
	List<IUserAction> SubMenuItems { get; }
}
