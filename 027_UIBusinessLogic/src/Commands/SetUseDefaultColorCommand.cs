using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Command for setting Toys to Use there default color. (won't do anything to toys that are already on their default color)
    /// </summary>
    public class SetUseDefaultColorCommand : CommandBase
    {
        public override Exception CanExecuteException
        {
            get
            {
                if (!ColorableToys.Any(t => (t as Toy)?.Locked == true))
                {
                    return null;
                }
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public IReadOnlyList<IObjectColor> ColorableToys { get; private set; }

        /// <summary>
        /// The desired value for UseDefaultColor
        /// </summary>
        public bool DesiredUseDefaultColor { get; }

        public SetUseDefaultColorCommand(IFacade facade, List<IObjectColor> colorableToys, bool desiredValue)
            : base(facade)
        {
            ColorableToys = colorableToys;
            DesiredUseDefaultColor = desiredValue;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }
            var toysToModify = new List<IObjectColor>();

            foreach (var colorableToy in ColorableToys)
            {
                //Only undo things we currently have as using a special color
                if (Facade.ViewModelManager.ViewModelForToy(colorableToy as Toy) is IColorableToyViewModel colorableVm)
                {
                    if (colorableVm.UsingSpecialColor != DesiredUseDefaultColor)
                        {
                        toysToModify.Add(colorableToy);
                    }
                }
                else
                {
                    //If we don't know, include it
                    toysToModify.Add(colorableToy);
                }
            }
            // When nothing needs to change, undo is turned off and ColorableToys is left as the
            // caller gave it.
            if (!toysToModify.Any())
            {
                CanUndo = false;
                return;
            }
            // ColorableToys is narrowed to the toys that changed, so the later toggles touch only
            // those.
            ColorableToys = toysToModify;
            SwapSetting();
        }

        public override void Undo()
        {
            //Undo just re-applies the same behavior. This is done because any toy that had this already
            //should just be left alone.
            SwapSetting();
        }

        public override void Redo()
        {
            //Redo just re-applies the same behavior. This is done because any toy that had this already
            //should just be left alone.
            SwapSetting();
        }

        private void SwapSetting()
        {
            foreach (var colorable in ColorableToys)
            {
                var vm = Facade.ViewModelManager.ViewModelForToy(colorable as Toy) as IColorableToyViewModel;
                if (vm == null)
                {
                    continue;
                }
                // The setting is flipped rather than set, so applying it twice returns the
                // original state.
                vm.UsingSpecialColor = !vm.UsingSpecialColor;
            }

            SetColorCommand.OnColorChanged(Facade, ColorableToys);
        }

        public override string Description
        {
            get { return CommandStrings.SetColorText; }
            set { }
        }
    }
}
