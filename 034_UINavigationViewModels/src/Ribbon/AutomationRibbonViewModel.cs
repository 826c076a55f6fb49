/*
 * Ribbon view model for automation. It opens the script editor, recorder and output panels through
 * the workspace manager, runs a script file picked in a dialog, and remeasures everything. Only
 * the remeasure command depends on licensing, so the license-change override re-queries just that
 * command's CanExecute.
 */
using System.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using ModifierKeys = UI.Interfaces.UI.ModifierKeys;

namespace UI.Navigation.ViewModels.Ribbon
{
    [Export]
    [Shared]
    [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Used through dependency injection")]
    public class AutomationRibbonViewModel : RibbonViewModelBase
    {
        public AutomationRibbonViewModel()
        {
            // Enabled only while Inspire.IsLicensed is true. Holding Shift when the command runs
            // passes confirm false, so the confirmation is skipped.
            OnRemeasureAll = new DelegateCommand(
                delegate
                {                                        
                    var isShiftPressed = IoC.GetInstance<IKeyboardHelper>().IsModifierKeyPressed(ModifierKeys.Shift);
                    new RemeasureCommand(Facade, newDocument: false, rt: true, confirm: !isShiftPressed).Run();
                },
                () => Inspire.IsLicensed);
        }

        /// <summary>
        /// Resolved from the injector on every access rather than stored.
        /// </summary>
        private IWorkspaceManager _workspaceMgr => Injector.GetInstance<IWorkspaceManager>();

        /// <summary>
        /// Expression-bodied, so each read of this property builds a new command instance.
        /// </summary>
        public ICommand OnOpenScripting => new DelegateCommand(() => { _workspaceMgr.ToggleScriptEditor(true); });

        public ICommand OnOpenScriptingLog => new DelegateCommand(() => { _workspaceMgr.ToggleScriptRecorder(true); });

        public ICommand OnOpenScriptOutput => new DelegateCommand(() => { _workspaceMgr.ToggleScriptOutput(true); });

        public ICommand OnRunScript => new AsyncDelegateCommand(async _ =>
        {
            var scriptRunner = Injector.GetInstance<IScriptRunner>();
            // If the dialog is not confirmed, the command returns before any engine is spawned.
            var (success, fileName) = scriptRunner.GetFileNameFromDialog();
            if (!success) return;

            // The token source is disposed once the spawned engine's task has been awaited.
            using var cts = new CancellationTokenSource();
            await scriptRunner.SpawnNewEngine(fileName, cts);
        });

        public DelegateCommand OnRemeasureAll { get; }

        /// <summary>
        /// Raising CanExecuteChanged makes bound controls re-check IsLicensed before the base class
        /// handles the change.
        /// </summary>
        protected override void InspireOnOnLicenseStateChanged(bool islicensed)
        {
            OnRemeasureAll.RaiseCanExecuteChanged();
            base.InspireOnOnLicenseStateChanged(islicensed);
        }
    }
}
