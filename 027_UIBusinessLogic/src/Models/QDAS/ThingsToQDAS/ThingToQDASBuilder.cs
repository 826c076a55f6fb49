/*
 * Builds the container of characteristics groups for either kind of exportable thing by delegating
 * to a ThingToCharacteristicsGroupsBuilder, which it creates around the given
 * CharacteristicBuilder.
 */
using System.Collections.Generic;
using UI.BusinessLogic.Models.QDAS.Characteristics;
using UI.BusinessLogic.Models.QDAS.CharacteristicsGroups;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Models.QDAS.ThingsToQDAS;


public class ThingToQDASBuilder
{
    private readonly ThingToCharacteristicsGroupsBuilder _thingToCharacteristicsGroupsBuilder;

    public ThingToQDASBuilder(CharacteristicBuilder characteristicBuilder)
    {
        _thingToCharacteristicsGroupsBuilder = new ThingToCharacteristicsGroupsBuilder(characteristicBuilder);
    }
    
    /// <summary>
    /// Adds one entry per criteria thing, in input order, including things whose criteria produce
    /// no groups; all of them are built with the same settings.
    /// </summary>
    public ThingsWithCharacteristicsGroups Build(List<ICriteria> allCriteriableStuff, CreateTolerancedCriteriaSetSettings settings)
    {
        var tr = new List<ThingToCharacteristicsGroups>();
        foreach (var criteria in allCriteriableStuff)
        {
            tr.Add(_thingToCharacteristicsGroupsBuilder.Build(criteria, settings));
        }
        
        return new ThingsWithCharacteristicsGroups(tr);
    }

    public ThingsWithCharacteristicsGroups Build(List<IHaveErrorStatistics> errorStatistics)
    {
        return new ThingsWithCharacteristicsGroups(_thingToCharacteristicsGroupsBuilder.Build(errorStatistics));
    }
}
