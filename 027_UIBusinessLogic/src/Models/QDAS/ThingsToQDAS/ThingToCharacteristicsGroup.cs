/*
 * Holds each thing's name and characteristics groups, and the total characteristic count across
 * all things. The count is computed once in the constructor, so later changes to the lists do not
 * update it. KValues on both levels flatten the groups' values in list order, and ToString prints
 * one value per line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Models.QDAS.Characteristics;
using UI.BusinessLogic.Models.QDAS.CharacteristicsGroups;

namespace UI.BusinessLogic.Models.QDAS.ThingsToQDAS;

public class ThingsWithCharacteristicsGroups
{
    public List<ThingToCharacteristicsGroups> ThingToCharacteristicsGroups { get; }
    public int CharacteristicsCount { get; }

    public ThingsWithCharacteristicsGroups(List<ThingToCharacteristicsGroups> thingToCharacteristicsGroups)
    {
        ThingToCharacteristicsGroups = thingToCharacteristicsGroups;
        // Example: two things whose groups total 3 and 2 characteristics give a count of 5, and an
        // empty list gives 0.
        CharacteristicsCount =
            ThingToCharacteristicsGroups.Sum(characteristic => characteristic.CharacteristicsGroups.Sum(c => c.TotalCharacteristics));
    }

    public static ThingsWithCharacteristicsGroups CreateEmptyThingsWithCharacteristicsGroups()
    {
        return new ThingsWithCharacteristicsGroups(new List<ThingToCharacteristicsGroups>());
    }

    public List<IKFieldValue> KValues =>
        ThingToCharacteristicsGroups.SelectMany(c => c.GetKValues).ToList();
}

[DebuggerDisplay("Parent = {Parent.GetToy().Name}, CharacteristicsGroupsCount = {CharacteristicsGroups.Count}")]
public class ThingToCharacteristicsGroups
{
    public Thing Parent { get; }
    public string Name { get; }
    public List<CharacteristicsGroup> CharacteristicsGroups { get;  }
    
    public ThingToCharacteristicsGroups(Thing parent, string? name,
        List<CharacteristicsGroup> characteristicsGroups)
    {
        Parent = parent;
        Name = name;
        CharacteristicsGroups = characteristicsGroups;
    }
    
    public List<IKFieldValue> GetKValues => CharacteristicsGroups.SelectMany(c => c.GetKValues).ToList();

    public override string ToString()
    {
        return string.Join(Environment.NewLine, GetKValues);
    }
}
