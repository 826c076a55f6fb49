/*
 * Single shared instance that marks that no progress dialog should appear. Every property throws
 * InvalidOperationException on get and on set, so callers must check for Instance before reading
 * or writing any of them.
 */
using UI.Interfaces.Dialogs;

namespace UI.BusinessLogic.ViewModels.Dialogs;
/// <summary>
/// Used when dialog should not be shown.
/// </summary>
public class DoNotShowProgressDialog : IProgressDialogBehavior, IProgressDialogStatus
{
	public static readonly DoNotShowProgressDialog Instance = new();

	/// <summary>
	/// Private, so Instance is the only object of this type.
	/// </summary>
	private DoNotShowProgressDialog() { }

	public string LocalizedHeader { get { throw new InvalidOperationException(); } set { throw new InvalidOperationException(); } }
	public string LocalizedMessage { get { throw new InvalidOperationException(); } set { throw new InvalidOperationException(); } }
	public Int32 DialogStartDelayMs { get { throw new InvalidOperationException(); } set { throw new InvalidOperationException(); } }
	public bool IsModal { get { throw new InvalidOperationException(); } set { throw new InvalidOperationException(); } }
}
