/*
 * Keeps a min-to-max list of numeric properties in ascending order after one of them changes, and
 * can restore their prior values. ReorderIfNeeded snapshots every value, walks upward from the
 * changed property raising any successor that falls below it, then walks downward lowering any
 * predecessor above it, each pushed value being the neighbour times the modifier. UndoReorder
 * writes the snapshot back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.Commands
{
    public class ReorderValuesHelper
    {
        private List<IPropFieldEx> MinToMax { get; }
        private readonly IPropFieldEx _modifiedProp;
        private readonly double _modifier;
        /// <summary>
        /// Filled only by ReorderIfNeeded; calling UndoReorder first would enumerate null.
        /// </summary>
        private Dictionary<IPropFieldEx, double?> _previousValues;

        public ReorderValuesHelper(List<IPropFieldEx> minToMax, IPropFieldEx modifiedProp, double modifier = 1)
        {
            _modifiedProp = modifiedProp;
            _modifier = modifier;
            MinToMax = minToMax;
        }

        public void ReorderIfNeeded(object instance)
        {
            // The snapshot is taken before any write here, so it holds the caller's
            // already-changed value and undo restores the state this method found.
            _previousValues = MinToMax.ToDictionary(m => m, m => m.GetValue(instance) as double?);
            int indexOfChangingVal = MinToMax.IndexOf(_modifiedProp);

            // going up
            for (int i = indexOfChangingVal; i < MinToMax.Count; i++)
            {
                int nextIIndex = i + 1;
                // The last property has no successor to compare against.
                if (nextIIndex < MinToMax.Count)
                {
                    var currentProp = MinToMax[i];
                    var nextProp = MinToMax[nextIIndex];
#pragma warning disable CA1508 // Avoid dead conditional code
                    if (currentProp == null || !currentProp.IsValueType) { throw new ArgumentOutOfRangeException($"{currentProp?.Name} is not a value type!"); }
                    var currentVal = MinToMax[i].GetValue(instance) as double?;
                    var nextVal = nextProp.GetValue(instance) as double?;
                    if (currentVal == null || nextVal == null) { throw new ArgumentOutOfRangeException($"{currentProp.Name} returned null!"); }
#pragma warning restore CA1508 // Avoid dead conditional code
                    //could use Comparer class and ComparisonResult, but far more pain than it is worth for this case
                    if (currentVal > nextVal)
                    {
                        // Example with modifier 1: Lower=2, Upper=5, Lower set to 7 gives 7 > 5,
                        // so Upper becomes 7; later iterations read the raised value, so raises
                        // cascade.
                        double? valToSet = currentVal * _modifier;
                        nextProp.SetValue(instance, valToSet);
                    }
                }
            }

            // going down
            if (indexOfChangingVal > 0)
            {
                // Example: Upper set to 1 with Lower=2 gives 1 < 2, so Lower becomes 1. There is
                // no null check here; lifted comparisons with null are false, so null neighbours
                // are left unchanged.
                for (int i = indexOfChangingVal; i >= 0; i--)
                {
                    int prevIIndex = i - 1;
                    if (prevIIndex >= 0)
                    {
                        double? currentVal = MinToMax[i].GetValue(instance) as double?;
                        var prevProp = MinToMax[prevIIndex];
                        double? prevVal = prevProp.GetValue(instance) as double?;
                        if (currentVal < prevVal)
                        {
                            double? valToSet = currentVal * _modifier;
                            prevProp.SetValue(instance, valToSet);
                        }
                    }
                }
            }
        }

        public void UndoReorder(object instance)
        {
            foreach (var keyValuePair in _previousValues)
            {
                // Writes back every property, the changed one included.
                keyValuePair.Key.SetValue(instance, keyValuePair.Value);
            }
        }
    }
}
