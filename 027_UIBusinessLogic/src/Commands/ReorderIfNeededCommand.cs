/*
 * Keeps an ordered set of double-valued properties on one object in ascending order after one of
 * them is edited, with tolerance limits as the main use. The public factory compares an edited
 * tolerance with the current limits and decides whether the upper or the lower limit moved. It
 * then builds a command whose list is [Lower, Upper], with the moved limit as the modified entry.
 * Construction snapshots every listed value. Do then pushes neighbours above and below the
 * modified entry so that no entry exceeds the one after it, and Undo writes the snapshot back.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public class ReorderIfNeededCommand : CommandBase
    {
        private readonly object _instance;
        private readonly IPropFieldEx _modifiedProp;
        /// <summary>
        /// Factor applied to a value when it is copied onto a neighbour; with the default 1 the
        /// neighbour becomes equal to the modified value, e.g. Lower 0.3 pushes Upper to exactly
        /// 0.3.
        /// </summary>
        private readonly double _modifier;
        /// <summary>
        /// Values read in the constructor, so Undo restores what the properties held when the
        /// command was built, which is before Do but after any change already made to the instance.
        /// </summary>
        private Dictionary<IPropFieldEx, double?> _previousValues;

        public override Exception CanExecuteException => null;

        /// <summary>
        /// Properties in ascending order: after Do each entry should be no greater than the one
        /// after it.
        /// </summary>
        private List<IPropFieldEx> MinToMax { get; }

        /// <summary>
        /// This is a specialized command for repositioning one value based on a relative position change from another value.
        /// i.e. This is the most specific use case command for Tolerance reordering. When a low value is changed after a high value, we reorder the two values
        /// </summary>
        public ReorderIfNeededCommand(IFacade facade, 
            List<IPropFieldEx> minToMax,
            object instance, // owner of modifiedProp
            IPropFieldEx modifiedProp,
            double modifier = 1)
            : base(facade)
        {
            _instance = instance;
            _modifiedProp = modifiedProp;
            _modifier = modifier;
            MinToMax = minToMax;
            
            // as double? yields null both for a null value and for a boxed value of another type
            // such as int, so either case ends in the exception below; a built command holds a
            // double for every entry.
            _previousValues = MinToMax.ToDictionary(
                m => m, 
                m => m.GetValue(_instance) as double?);

            foreach (var keyValuePair in _previousValues)
            {
                if (keyValuePair.Value == null)
                    throw new ArgumentOutOfRangeException(
                        $"{keyValuePair.Key.Name} in instance:{_instance} returns null!");
            }
        }
        
        public static ReorderIfNeededCommand CreateReorderToleranceCommand(IFacade facade,
            IToleranceDeviation newTolerance, IEnumerable<IToleranceDeviation> tolerancesToChange)
        {
            var tolerancesToChangeList = tolerancesToChange.ToList();
            
            var currentHighTol = tolerancesToChangeList.Define(tol => tol.Upper);
            var currentLowTol = tolerancesToChangeList.Define(tol => tol.Lower);

            return CreateReorderToleranceCommand(facade, currentLowTol, currentHighTol, newTolerance);
        }
        
        
        private static ReorderIfNeededCommand CreateReorderToleranceCommand(IFacade facade, 
            double currentLowTol, double currentHighTol, IToleranceDeviation newTolerance)
        {
            // A limit counts as changed only if it differs from the current one by more than
            // 1e-14. When both limits moved, the upper path wins.
            var highChanging = !currentHighTol.IsEqualWithinTolerance(newTolerance.Upper, 1e-14);
            bool lowChanging = !currentLowTol.IsEqualWithinTolerance(newTolerance.Lower, 1e-14);

            if (highChanging)
            {
                return HighToleranceChanging(facade, newTolerance);
            }
            else if (lowChanging)
            {
                return LowToleranceChanging(facade, newTolerance);
            }

            // Neither limit moved, so no command is built and callers receive null, which they
            // must handle.
            return null;
        }
        
        private static ReorderIfNeededCommand HighToleranceChanging(IFacade facade, IToleranceDeviation newValue)
        {
            // Both tolerance paths build the list as [Lower, Upper], so Lower is always treated as
            // the minimum.
            var (lowProp, highProp) = GetTolerancePropInfo(newValue);
            
            var cmd = new ReorderIfNeededCommand(facade,
                new List<IPropFieldEx> {lowProp, highProp}, newValue, highProp);
            return cmd;
        }

        private static ReorderIfNeededCommand LowToleranceChanging(IFacade facade, IToleranceDeviation newValue)
        {
            var lowProp = newValue.GetPropOrField(nameof(newValue.Lower));
            var highProp = newValue.GetPropOrField(nameof(newValue.Upper));
            
            var cmd = new ReorderIfNeededCommand(facade,
                new List<IPropFieldEx> {lowProp, highProp}, newValue, lowProp);

            return cmd;
        }

        private static (IPropFieldEx lowProp, IPropFieldEx highProp) GetTolerancePropInfo(IToleranceDeviation tolerance)
        {
            var lowProp = tolerance.GetPropOrField(nameof(IToleranceDeviation.Lower));
            var highProp = tolerance.GetPropOrField(nameof(IToleranceDeviation.Upper));
            return (lowProp, highProp);
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            //find our index in array
            int index = MinToMax.IndexOf(_modifiedProp);

            // Forward pass: each entry from the modified one upward is compared with its successor
            // and, when larger, is copied onto it, so a push can cascade up the list. Example with
            // Lower modified: Lower 0.3 and Upper 0.1 give Upper = 0.3 * modifier.
            for (int i = index; i < MinToMax.Count; i ++)
            {
                int j = i + 1;
                // The last entry has no successor and is skipped, so when Upper is the modified
                // entry the forward pass writes nothing.
                if (j >= MinToMax.Count)
                {
                    continue;
                }

                var modifiedProp = MinToMax[i];
                var adjustProp = MinToMax[j];

                // Only value-type members are accepted; a null accessor also matches this pattern,
                // which is why the name is read with ?.
                if (modifiedProp is not { IsValueType: true })
                {
                    throw new ArgumentOutOfRangeException(modifiedProp?.Name + " is not a value type!");
                }

                double? modifiedValue = MinToMax[i].GetValue(_instance) as double?;
                double? adjustValue = adjustProp.GetValue(_instance) as double?;

                if (modifiedValue == null || adjustValue == null)
                {
                    throw new ArgumentOutOfRangeException($"{modifiedProp.Name} returned null!");
                }

                if (modifiedValue > adjustValue)
                {
                    //changed is greater than adjust, make adjust bigger than change
                    adjustProp.SetValue(_instance, modifiedValue.Value * _modifier, true); //force to be sure this updates;)
                }
            }

            //check remaining items
            if (index > 0)
            {
                // Backward pass, run only when the modified entry is not the first: each entry
                // from the modified one downward is compared with its predecessor and, when
                // smaller, is copied onto it. Example with Upper modified: Lower 0.5 and Upper set
                // to 0.2 give Lower = 0.2 * modifier.
                for (var i = index; i >= 0; i--)
                {
                    int j = i - 1;

                    if (j < 0)
                    {
                        continue;
                    }

                    double? modifiedValue = MinToMax[i].GetValue(_instance) as double?;
                    var adjustProp = MinToMax[j];

                    double? adjustValue = adjustProp.GetValue(_instance) as double?;
                    
                    // A null on either side makes this lifted comparison false, so nothing is
                    // written for that pair, whereas the forward pass throws on a null.
                    if (modifiedValue < adjustValue)
                    {
                        //changed is less than adjust, make adjust follow the change
                        adjustProp.SetValue(_instance, modifiedValue * _modifier, true); //force to be sure this updates;)
                    }
                }
            }
        }

        public override void Undo()
        {
            // Writes every value from the constructor snapshot back, including entries that Do
            // left unchanged.
            foreach (var pair in _previousValues)
            {
                pair.Key.SetValue(_instance, pair.Value, true);
            }
        }

        public override string Description { get; set; }
    }
}
