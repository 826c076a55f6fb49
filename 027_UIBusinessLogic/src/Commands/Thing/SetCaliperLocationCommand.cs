/*
 * Sets a caliper's input point. It removes the point toys currently in the given input bucket
 * through a nested delete, then adds a new first cubby holding the supplied point, registers that
 * cubby for undo, and shows the point.
 */
using System;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class SetCaliperLocationCommand : CommandWithCubbyResultsBase
    {
        private InputBucket _inputBucket;
        private PointToyBase _inputPoint;

        public SetCaliperLocationCommand(IFacade facade, InputBucket? inputBucket, PointToyBase inputPoint) : base(facade)
        {
            _inputBucket = inputBucket;
            _inputPoint = inputPoint;
        }

        /// <summary>
        /// Never assigned, so it is always null.
        /// </summary>
        public override Exception? CanExecuteException { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (_inputBucket.Children.Any())
            {
                // Only children whose toy is a PointToyBase are deleted; any other children stay
                // in the bucket.
                var deleteCommand = new DeleteCommand(Facade, _inputBucket.Children.Where(c => (c.GetToy() as PointToyBase) != null), DeletionMode.Default);
                DoNestedCommand(deleteCommand, cancelToken);
            }

            var newCubby = new Cubby(_inputPoint, PrescribedChild.FirstChild);
            _inputBucket.AddChild(newCubby, true, true);
            AddToUndo(newCubby, cancelToken, DeletionMode.Default);

            // Waits until the view model manager has wrapped the new point, so its visibility can
            // then be set to Shown.
            var newPointViewModel = Facade.ViewModelManager.WaitForToyToBeWrapped(_inputPoint);
            newPointViewModel.VisibilityState = VisibilityState.Shown;

            Facade.Building.ComputeEngine.MarkDirty(_inputBucket, false);
            RequestDirtSweep();
        }

        public override string Description
        {
            get => CommandStrings.Set_Caliper_Input;
            set { }
        }
    }
}
