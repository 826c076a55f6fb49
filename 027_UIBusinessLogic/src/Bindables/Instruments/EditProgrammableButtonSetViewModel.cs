/*
 * Edits one programmable button set in a dialog, working on the result of MakeCopy, with one
 * ProgrammableButtonViewModel for each button. Save passes that copy to the caller's callback and
 * closes, while Cancel closes without calling it. Restore Defaults overwrites the copy's button
 * functions from the default set with the same name, then refreshes every button view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using Prism.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class EditProgrammableButtonSetViewModel : ViewBoss
    {
        public ProgrammableButtonSet ProgrammableButtonSet { get; }
        public List<ProgrammableButtonViewModel> ProgrammableButtons { get; }

        private readonly string _instrumentName;
        private readonly System.Action<ProgrammableButtonSet> _onSave;
        private readonly IEnumerable<PlayToy> _playToys;

        public EditProgrammableButtonSetViewModel(ProgrammableButtonSet programmableButtonSet, string instrumentName, System.Action<ProgrammableButtonSet> onSave, IEnumerable<PlayToy> playToys) : base(new WindowParameters())
        {
            _instrumentName = instrumentName;
            _onSave = onSave;
            _playToys = playToys;
            // The dialog edits whatever MakeCopy returns, and that same object is what OnSave
            // hands to the callback.
            ProgrammableButtonSet = programmableButtonSet.MakeCopy();
            ProgrammableButtons = ProgrammableButtonSet.Buttons.Select(button => new ProgrammableButtonViewModel(_playToys, button)).ToList();
        }

        public string ButtonTitle => string.Format(PropertyStrings.Program__0_, ProgrammableButtonSet.Name.Translate());
        public override string Title => $"{PropertyStrings.Edit_Programmable_Buttons} ({_instrumentName.Translate()})";
        public ICommand OnCancel => new DelegateCommand(async () =>
        {
            ForceClose();
        });
        public ICommand OnSave => new DelegateCommand(async () =>
        {
            _onSave(ProgrammableButtonSet);
            ForceClose();
        });

        public ICommand OnRestoreDefaults => new DelegateCommand(async () =>
        {
            // The default set is matched to this one by name.
            ProgrammableButtonSet.SetButtonsFunctions(ProgrammableButtonsHelper.DefaultProgrammableButtonSets.FirstOrDefault(defaultButtonSet => defaultButtonSet.Name == ProgrammableButtonSet.Name));
            ProcessorRefresh();
        });

        public ICommand ShowDialog => new DelegateCommand(async () =>
        {
            ShowAndForget();
        });

        public override void ProcessorRefresh()
        {
            // Each button view model is refreshed first, followed by the base refresh.
            ProgrammableButtons.ForEach(p => p.ProcessorRefresh());
            base.ProcessorRefresh();
        }
    }
}
