/*
 * Numbers things as groups: each call to CreateGroups gives every thing in the input a description
 * value carrying the next number and the thing's name, paired with the thing. The counter lives in
 * the builder instance and is never reset, so one builder used for two inputs continues its
 * numbering. The remaining classes are plain pairs of a thing with a K-field value.
 */
using System.Collections.Generic;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Models.QDAS.ThingsToQDAS;

namespace UI.BusinessLogic.Models.QDAS.ThingToQDAS;

public class ThingToGroupDescriptionBuilder
{
    private int _currentGroupNum;

    public List<ThingToGroupDescription> CreateGroups(ThingsWithCharacteristicsGroups t)
    {
        var groupDescriptions = new List<ThingToGroupDescription>();
        
        foreach (var thingToCharacteristicsGroup in t.ThingToCharacteristicsGroups)
        {
            // The counter is incremented before use, so numbering starts at 1. Example: two calls
            // over 3 and then 2 things give numbers 1 to 3 and then 4 to 5.
            _currentGroupNum += 1;
            var group = new GroupDescriptionKFieldValue(_currentGroupNum, thingToCharacteristicsGroup.Name);
            groupDescriptions.Add(new ThingToGroupDescription(thingToCharacteristicsGroup.Parent, group));
        }

        return groupDescriptions;
    }
}

public abstract class ThingToKFieldValue<TKFieldValue>
    where TKFieldValue : IKFieldValue
{
    public Thing Thing { get; }
    public TKFieldValue KFieldValue { get; }

    protected ThingToKFieldValue(Thing thing, TKFieldValue kFieldValue)
    {
        Thing = thing;
        KFieldValue = kFieldValue;
    }
}

public class ThingToGroupDescription(Thing thing, GroupDescriptionKFieldValue kFieldValue)
    : ThingToKFieldValue<GroupDescriptionKFieldValue>(thing, kFieldValue);


public class ThingToGroupElement(Thing thing, GroupElementKFieldValue kFieldValue)
    : ThingToKFieldValue<GroupElementKFieldValue>(thing, kFieldValue);
