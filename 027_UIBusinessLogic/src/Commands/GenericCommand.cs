/*
 * Wraps arbitrary delegates as an undoable command, and lets callers run other commands nested
 * inside it so that their cancelation, progress, icon and description surface through this one.
 * Callers set OnDo, OnUndo and optionally OnRedo, or call DoCommand to run and record nested
 * commands; the delegates and the nested list work independently of each other.
 */
using System;
using System.Composition;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Graphics;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    [Export(typeof(IGenericCommand))]
    public class GenericCommand : NestedCommandBase, IGenericCommand
    {
        private ICommandBase _wrappedCommand;
        private string _descriptionOverride;

        public override Exception CanExecuteException => null;
        public GenericCommand(IFacade facade) : base(facade){}

        /// <summary>
        /// MEF uses this parameterless constructor, which passes a null facade to the base.
        /// </summary>
        [ImportingConstructor]
        public GenericCommand() : base(null) { }

        /// <summary>
        /// Runs cmd as a nested command with no cancellation, asks for a dirt sweep, and returns
        /// the same instance so the caller keeps its typed reference.
        /// </summary>
        public TCmd DoCommand<TCmd>(TCmd cmd) where TCmd : ICommandBase
        {
            var result = DoNestedCommand(cmd, CancellationToken.None);
            RequestDirtSweep();
            return result;
        }
        private ICommandBase GetNestedCommand() => _wrappedCommand ?? _nestedCommands.FirstOrDefault();

        public override bool IsCancelable => GetNestedCommand()?.IsCancelable ?? false;
        public override IProgressDialogBehavior ProgressDialogBehavior => GetNestedCommand()?.ProgressDialogBehavior ?? base.ProgressDialogBehavior;
        public override IUpdateProgressViewModel ProgressUpdater => GetNestedCommand()?.ProgressUpdater ?? base.ProgressUpdater;
        public override string IconResource => GetNestedCommand()?.IconResource ?? base.IconResource;
        public override void Undo()
        {
            OnUndo?.Invoke();
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            OnDo?.Invoke();
        }

        public override void Redo()
        {
            // Without an OnRedo, redo repeats OnDo.
            if(OnRedo != null)
                OnRedo?.Invoke();
            else
                OnDo?.Invoke();
        }
        /// <summary>
        /// A value set here wins; otherwise the first nested command's description is used, then
        /// the fixed fallback text.
        /// </summary>
        public override string Description { get => _descriptionOverride ?? GetNestedCommand()?.Description ?? "Generic Command"; set => _descriptionOverride = value; }

        public Action OnDo { get; set; }
        public Action OnUndo { get; set; }
        public Action OnRedo { get; set; }
        protected override bool Undoable => OnUndo != null;
    }
}
