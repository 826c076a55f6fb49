/*
 * Command that sets one double property on an object and then keeps a min-to-max set of properties
 * consistent through a nested ReorderIfNeededCommand. The constructor records the old value and
 * rejects bad input; Undo reverses the nested reorder first, then restores the old value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public class SetPropertyAndReorderCollectionCommand : CommandBase
    {
        private readonly double _newValue;
        private readonly IPropFieldEx _currentProperty;
        private readonly List<IPropFieldEx> _minToMax;
        private readonly object _instance;
        private ReorderIfNeededCommand _reorderIfNeeded;
        private readonly double? _previousValue;

        public override Exception CanExecuteException => null;

        public SetPropertyAndReorderCollectionCommand(IFacade facade, double newValue, IPropFieldEx currentProperty, List<IPropFieldEx> minToMax, object instance) : base(facade)
        {
            _newValue = newValue;
            _currentProperty = currentProperty;
            _minToMax = minToMax;
            _instance = instance;
            // Captured at construction, not at Do, so it is the value present when the command was
            // built.
            _previousValue = currentProperty.GetValue(_instance) as double?;

            // Throws when the current value is not a boxed double (null included) or the property
            // is not in the list.
            if (!(currentProperty.GetValue(_instance) is double) || !minToMax.Contains(currentProperty)) { throw new ArgumentOutOfRangeException(); }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            _currentProperty.SetValue(_instance, _newValue);
            // The value is set before the reorder runs so the reorder sees it.
            _reorderIfNeeded = DoNestedCommand<ReorderIfNeededCommand>(new ReorderIfNeededCommand(Facade, _minToMax, _instance, _currentProperty), cancelToken);
        }

        public override void Undo()
        {
            // Reverse of Do's order: reorder first, then the property.
            _reorderIfNeeded.Undo();
            _currentProperty.SetValue(_instance, _previousValue);
        }

        public override string Description { get; set; }
    }
}
