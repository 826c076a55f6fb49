/*
 * Menu action that builds and runs an ApplyScaleBarCommand on the context's scale bar toys,
 * enabled only when that command's lock check passes.
 */
namespace UI.BusinessLogic.Commands
{
    using System.Linq;
    using System.Threading.Tasks;

    using GARSALIA.Data.Metrology;

    using UI.Interfaces.Data;
    using UI.Localization;
    using Strings = UI.Localization.Strings;

    public class ApplyScaleBarUserAction : UserAction
    {
        public ApplyScaleBarUserAction(IFacade facade)
            : base(facade)
        {
        }

        protected override bool CanExecute()
        {
            // Non-scale-bar context toys are ignored, so a mixed selection is judged only by its
            // scale bars.
            return ApplyScaleBarCommand.CanExecute(ContextToys.OfType<ScaleBarToy>());
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override async Task OnExecute()
        {
            // OfType, as in CanExecute: context toys that are not ScaleBarToys are skipped,
            // so only the scale bars are applied.
            var scaleBars = ContextToys.OfType<ScaleBarToy>().ToList();
            var command = new ApplyScaleBarCommand(Facade, scaleBars);
            await command.Run();
        }

        public override string MenuTitle => Strings.Apply_Scale;
    }
}
