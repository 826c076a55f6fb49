/*
 * Menu action that ungroups the single selected Node by running UngroupCommand on the context
 * cubbies.
 */
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands.UserActions;

public class UngroupUserAction : UserAction, IMenuUserAction
{
    public UngroupUserAction(IFacade facade) : base(facade) { }
    protected override bool CanExecute()
    {
        var toys = ContextToys;
        if (!toys.IsValidAndNotNull()) return false;
        // Exactly one toy may be selected.
        if (toys.Count > 1) return false;
        // Applies the command's own locked and computable-output checks before the Node test.
        if (!UngroupCommand.CanExecute(toys))
        {
            return false;
        }
        var toy = toys.First();
        if (!(toy is Node)) return false;
        return true;

    }

    protected override async Task OnExecute()
    {
        // The command receives the context cubbies rather than the toys checked above.
        var cbs = ContextCubbies;
        var cmd = new UngroupCommand(Facade,cbs);
        await cmd.Run();

    }
    public override string MenuTitle => Strings.Ungroup;

    public override string InputGestureText => "Ctrl+Shift+G";

    public override string IconResource => "UngroupIcon";

    public override int Priority => 190;
}
