using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets every item's criteria reporting to one state and remembers each item's own prior state,
    /// so Undo restores a mixed selection exactly.
    /// </summary>
    public class SetCriteriaActive
    {
        private readonly List<IExposeActiveTolerancedCriteria> _items;
        private readonly Dictionary<IExposeActiveTolerancedCriteria, bool> _previousStates;
        private readonly bool _desiredState;

        public SetCriteriaActive(List<IExposeActiveTolerancedCriteria> items, bool desiredState)
        {
            _items = items;
            _desiredState = desiredState;
            // Prior states are read at construction, not at Do. Duplicate items in the list would
            // make ToDictionary throw.
            _previousStates = items.ToDictionary(i => i, i => i.GetIsActive());
        }

        /// <summary>
        /// Does a very "typewriter" like approach, but avoids bothering with a specific type of IToy
        /// This is still requried, because the locks need to be checked for the type of toy you make this command from.
        /// that is DROI vs DSPI vs SPC vs GD&amp;T
        /// </summary>
        /// <returns></returns>
        public List<IExposeToy> GetAffectedToys()
        {
            // Items whose toy is not an IExposeToy drop out here and so are left out of the lock
            // check.
            IEnumerable<IToyWithTolerancedCriteriaSet> toToCSets = _items.Select(i => i.Toy);
            return toToCSets.OfType<IExposeToy>().ToList();
        }

        public static void SetToNewState(SetCriteriaActive helper)
        {
            helper._items.ForEach(i => i.SetIsActive(helper._desiredState));
        }

        public static void SetToOldState(SetCriteriaActive helper)
        {
            helper._previousStates.ForEach(i => i.Key.SetIsActive(i.Value));
        }
    }

    public class SetCriteriaActiveCommand : CommandBase
    {
        private readonly SetCriteriaActive _helper;

        /// <summary>
        /// Refuses to run when any affected toy is locked; this is evaluated each time it is read.
        /// </summary>
        public override Exception CanExecuteException => AreToysLockedException(_helper.GetAffectedToys());

        public SetCriteriaActiveCommand(IFacade facade, List<IExposeActiveTolerancedCriteria> items, bool active) : base(facade)
        {
            _helper = new SetCriteriaActive(items, active);
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            SetCriteriaActive.SetToNewState(_helper);
        }

        public override void Undo()
        {
            SetCriteriaActive.SetToOldState(_helper);
        }

        public override string Description { get => CommandStrings.Toggle_Criteria_Reporting; set { } }
    }
}
