/*
 * Freezes every IComputable toy under the building root by passing a freshly gathered list to
 * FreezeOrThawCommand, and is enabled only while at least one of those toys is not yet frozen.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Linq;
using System.Threading.Tasks;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class FreezeAllUserAction : UserAction
{
    public FreezeAllUserAction(IFacade facade) : base(facade)
    {
    }

    protected override async Task OnExecute()
    {
        await new FreezeOrThawCommand(Facade, GetFreezables, true, false, () => Strings.Freeze_All).Run();
    }

    protected override bool IsSupportedInSpcSampleContext => true;

    protected override bool CanExecute()
    {
        return GetFreezables.Any(freezable => !freezable.IsFrozen);
    }

    /// <summary>
    /// This is evaluated on every access, so CanExecute and OnExecute each query the current
    /// descendants instead of sharing a cached list.
    /// </summary>
    private System.Collections.Generic.List<IComputable> GetFreezables => Facade.Building.Root.GetDescendentToysOfType<IComputable>().ToList();

    public sealed override string MenuTitle => Strings.Freeze_All;
    public override string InputGestureText => "Ctrl+Shift+F";
}
