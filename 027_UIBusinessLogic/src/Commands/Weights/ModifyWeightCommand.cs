/*
 * Changes one weight toy's weight value for an alignment. It stores the previous value, falling
 * back to the default if none is set, so that Undo can write it back. Both directions mark the
 * alignment dirty.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Weights
{
    /// <summary>
    /// The factory lets T be inferred from the weight toy's type instead of being written out at
    /// each call site.
    /// </summary>
    public static class ModifyWeightCommand
    {
        public static ModifyWeightCommand<T> Create<T>(IFacade facade, WeightToyWithValue<T> weightToy, Alignment alignment, T newValue)
            where T : WeightValue
        {
            return new ModifyWeightCommand<T>(facade, alignment, weightToy, newValue);
        }
    }

    public class ModifyWeightCommand<T> : CommandBase
        where T : WeightValue
    {
        private readonly Alignment _alignment;
        private readonly T _newValue;
        private readonly WeightToyWithValue<T> _weightToy;
        private T _oldValue;

        public ModifyWeightCommand(IFacade facade, Alignment alignment, WeightToyWithValue<T> weightToy, T newValue)
            : base(facade)
        {
            _alignment = alignment;
            _newValue = newValue;
            _weightToy = weightToy;
        }

        /// <summary>
        /// Only the alignment's lock is checked. The weight toy itself is not checked.
        /// </summary>
        public override Exception CanExecuteException => AreToysLockedException(new[] { _alignment });

        /// <summary>
        /// No progress dialog is shown for this command.
        /// </summary>
        public override IProgressDialogBehavior ProgressDialogBehavior => DoNotShowProgressDialog.Instance;

        public override void Do(CancellationToken cancelToken = default)
        {
            // If no value exists for the alignment, the default is saved, and Undo writes that
            // default back.
            _oldValue = _weightToy.GetWeightValueOrDefault(_alignment);
            _weightToy.SetWeightValue(_alignment, _newValue);
            // Marking the alignment dirty makes it recompute with the changed weight.
            _alignment.MarkDirty();
        }

        public override void Undo()
        {
            _weightToy.SetWeightValue(_alignment, _oldValue);
            _alignment.MarkDirty();
        }

        public override string Description
        {
            get => CommandStrings.Update_Weight;
            set { }
        }
    }
}
