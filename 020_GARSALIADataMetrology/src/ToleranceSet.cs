/*
 * Loads tolerances keyed by Criteria from saved files, accepting either of two stored layouts, and
 * turns them into a thread-safe dictionary keyed by CriteriaId; instances can be read from a
 * stream but not written back.
 */
using System;
using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

[Blur("ToleranceSet", 1)]
[Obsolete]
public class ToleranceSet : IBlurSerializable
{
    private GarsaliaThreadSafeDictionary<Criteria, ISetHighTolerance> tolerances;

    /// <summary>
    /// Writing is not supported: any call throws InvalidOperationException.
    /// </summary>
    public new void Serialize(BlurSerializer s)
    {
        throw new InvalidOperationException();
    }

    protected ToleranceSet(BlurSerializer s)
    {
        // Schema below 1 stored a list of items; each item's Tag becomes the key, and a later item
        // with the same Tag replaces an earlier one.
        if (s.GetSavedSchema<ToleranceSet>(this) < 1)
        {
            var toleranceItems = s.ReadGarsaliaThreadSafeObjectList<ToleranceItem>();
            tolerances = new GarsaliaThreadSafeDictionary<Criteria, ISetHighTolerance>();
            foreach (var toleranceItem in toleranceItems)
                tolerances[toleranceItem.Tag] = toleranceItem.Tolerance;
        }
        else
        {
            tolerances = s.ReadGarsaliaThreadSafeDictionaryValueOb<Criteria, ISetHighTolerance>();
        }
    }

    private GarsaliaThreadSafeDictionary<Criteria, ISetHighTolerance> Tolerances => tolerances;

    public GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> Convert()
    {
        // Keys that are no longer criteria the program makes (no behavior) are dropped, so stale
        // entries from old files do not reach the new dictionary.
        return Tolerances.Where(t => CriteriaBehavior.CriteriaBehaviors.ContainsKey(t.Key))
            .ToDictionary(t => t.Key, t => t.Value)
            .ToGarsaliaThreadSafeDictionary(key => new CriteriaId(key), tolerance => tolerance);
    }
}
