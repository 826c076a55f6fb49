/*
 * Generic undoable command that switches a play toy to a different data toy. Do records the data
 * the toy holds now, then sets the new data. Undo restores the recorded data, and Redo sets the
 * new data again. Every change goes through SetData, which also posts the change to the play toy.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Points an existing play toy at another data toy; undo restores the previous one.
    /// </summary>
    public class UpdatePlayToyDataCommand<T, TData> : CommandBase
        where T : PlayToyWithData<TData>
        where TData : MetrologyBuildingToy
    {
        private readonly T _playToy;
        private readonly TData _newData;
        private TData _oldData;

        public UpdatePlayToyDataCommand(IFacade facade, T playToy, TData newData) : base(facade)
        {
            _playToy = playToy;
            _newData = newData;
        }

        public override Exception CanExecuteException => _playToy == null ? new ArgumentNullException(nameof(_playToy)) : null;

        public override string Description
        {
            // A null play toy still gives a description, because the null-conditional makes the
            // formatted name empty. Assignments are ignored.
            get => string.Format(UI.Localization.Strings.Set__0_, _playToy?.DisplayName);
            set { }
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // The previous data is read at Do time, so it is whatever the toy held just before
            // this change.
            _oldData = _playToy.GetData();
            SetData(_newData);
        }

        public override void Undo() => SetData(_oldData);

        /// <summary>
        /// Redo sets the new data without reading the old data again, so the value recorded by the
        /// first Do is kept for later undos.
        /// </summary>
        public override void Redo() => SetData(_newData);

        private void SetData(TData data)
        {
            _playToy.SetData(data);
            PostChangesToToy(_playToy);
        }
    }
}
