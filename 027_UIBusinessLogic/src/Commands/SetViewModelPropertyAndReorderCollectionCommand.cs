/*
 * Command that sets a double property on an object reached through an item's view model and keeps
 * a min-to-max list of properties ordered with ReorderValuesHelper. The holding object is looked
 * up again on each access by waiting for the item to be wrapped and applying the selector, so Do
 * and Undo act on whichever view model currently wraps the item. Undo restores the helper's
 * snapshot first, then writes back the value Do replaced.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public class SetViewModelPropertyAndReorderCollectionCommand : CommandBase
    {
        private readonly double _newValue;
        private readonly IPropFieldEx _propField;
        private readonly Toy _toyReferenceToFindCurrentInstanceHoldingProperty;
        private readonly Func<IToyViewModel, object> _getInstanceContainingPropOrField;
        private readonly List<IPropFieldEx> _minToMax;
        /// <summary>
        /// Overwritten on every set: after Undo it holds the value Do wrote.
        /// </summary>
        private double? _previousValue;
        private ReorderValuesHelper _reorderValuesHelper;

        public override Exception CanExecuteException => null;

        public Action ExtraRefreshAction { get; set; }

        public SetViewModelPropertyAndReorderCollectionCommand(IFacade facade, IPropFieldEx currentProperty, Toy toyReferenceToFindCurrentInstanceHoldingProperty, Func<IToyViewModel, object> getInstanceContainingPropOrField, List<IPropFieldEx> minToMax, double newValue) : base(facade)
        {
            _newValue = newValue;
            _propField = currentProperty;
            _toyReferenceToFindCurrentInstanceHoldingProperty = toyReferenceToFindCurrentInstanceHoldingProperty;
            _getInstanceContainingPropOrField = getInstanceContainingPropOrField;
            _minToMax = minToMax;
        }

        private object SetValueReturningCurrentInstance(double? newValue)
        {
            var instanceContainingPropField = CurrentInstanceContainingPropField;
            _previousValue = _propField.GetValue(instanceContainingPropField) as double?;
            _propField.SetValue(instanceContainingPropField, newValue);
            return instanceContainingPropField;
        }

        private object CurrentInstanceContainingPropField
        {
            get
            {
                var instance = Facade.ViewModelManager.WaitForToyToBeWrapped(_toyReferenceToFindCurrentInstanceHoldingProperty);
                return _getInstanceContainingPropOrField(instance);
            }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            object instanceContainingPropField = SetValueReturningCurrentInstance(_newValue);
            // The default modifier of 1 makes pushed neighbours take exactly the new value. The
            // helper is created after the set, so its snapshot holds the new value.
            _reorderValuesHelper = new ReorderValuesHelper(_minToMax, _propField);
            _reorderValuesHelper.ReorderIfNeeded(instanceContainingPropField);

            // Runs only after Do's reorder; Undo does not invoke it.
            ExtraRefreshAction?.Invoke();
        }

        public override void Undo()
        {
            // The snapshot restores the new value for the changed property, so the next line must
            // follow it to put the old value back; the argument is read before the field is
            // overwritten.
            _reorderValuesHelper.UndoReorder(CurrentInstanceContainingPropField);
            SetValueReturningCurrentInstance(_previousValue);
        }

        public override string Description { get; set; }

        public static List<IPropFieldEx> GetToleranceDeviationRangeInfo(ISetToleranceDeviation tolerance)
        {
            // Lower then Upper gives the min-to-max order the helper expects.
            return new List<IPropFieldEx> { tolerance.GetPropOrField("Lower"), tolerance.GetPropOrField("Upper") };
        }
    }
}
