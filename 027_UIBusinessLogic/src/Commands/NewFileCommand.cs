/*
 * Creates a new, empty project in a new facade while a status dialog is shown, and keeps only a
 * weak reference to that facade. The command has no facade of its own, so Facade reads as null and
 * ignores assignments. Do blocks on each step: creating the facade, requesting a sweep, setting up
 * instrumentation and letting the graphics queue catch up. The new window is therefore ready when
 * the dialog closes.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class NewFileCommand : CommandBase
    {
        public override string Description { get; set; } = CommandStrings.New_File;

        public override Exception CanExecuteException => null;

        // do not allow this command to be redone because a new window will be opened
        protected override bool Undoable => false;

        public override IFacade Facade
        {
            get => null;
            set { }
        }

        /// <summary>
        /// The reference is weak so this command does not keep the new facade alive; NewFacade
        /// returns null once the facade has been collected.
        /// </summary>
        private WeakReference<IFacade> _newFacade;

        public IFacade NewFacade
        {
            get
            {
                if (_newFacade.TryGetTarget(out IFacade result))
                {
                    return result;
                }

                return null;
            }
        }

        public NewFileCommand() : base(null)
        {
        }

        public override IProgressDialogBehavior ProgressDialogBehavior => DoNotShowProgressDialog.Instance;

        public sealed override void Do(CancellationToken cancelToken = default)
        {
            using (new StatusDialogViewModel(CreateDefaultProgressDialogBehavior().ShowsDialogImmediately()))
            {
                var facadeManager = IoC.Current.Container.GetInstance<IFacadeManager>();
                facadeManager.NewFacade().Wait();
                // The instance the injector resolves right after NewFacade completes is taken as
                // the new facade.
                IFacade newFacade = GarsaliaLightVmBase.Injector.GetInstance<IFacade>();
                _newFacade = new WeakReference<IFacade>(newFacade);
                newFacade.RequestSweep();

                newFacade.SetupInstrumentation().Wait();
                newFacade.GraphicsPaneMgr.WaitForQueueToCatchUp();
            }
        }
    }
}
