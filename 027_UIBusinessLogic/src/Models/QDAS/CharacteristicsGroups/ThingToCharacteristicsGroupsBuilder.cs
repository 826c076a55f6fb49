/*
 * Turns a thing into a named list of characteristics groups for export, along one of two paths.
 * For a criteria view model, each toleranced criterion is computed in the settings' frame of
 * reference, and each one that is still active becomes its own group. That group holds the
 * characteristic the CharacteristicBuilder produces and no children, and criteria the builder
 * rejects are dropped. For error statistics, each thing gets one group whose head is a group
 * characteristic named after the thing and whose children are the characteristics built from its
 * statistics. On both paths, characteristic names get " - " and the thing's name appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Models.QDAS.Characteristics;
using UI.BusinessLogic.Models.QDAS.ThingsToQDAS;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Models.QDAS.CharacteristicsGroups;

public class ThingToCharacteristicsGroupsBuilder
{
    private readonly CharacteristicBuilder _characteristicBuilder;
    
    public ThingToCharacteristicsGroupsBuilder(CharacteristicBuilder characteristicBuilder)
    {
        _characteristicBuilder = characteristicBuilder;
    }

    public ThingToCharacteristicsGroups Build(ICriteria criteriaVm, CreateTolerancedCriteriaSetSettings settings)
    {
        // The whole criteria set is computed first and then filtered, keeping only criteria whose
        // Id the active-criteria set reports as active. ToList materializes the result once,
        // before the loop.
        var activeToltCriteria = criteriaVm.Toy.GetTolerancedCriteriaSetInFrame(settings.FrameOfReference,
                settings.DefaultTolerances)
            .Where(c => criteriaVm.ActiveCriteria.IsActive(c.Id)).ToList();

        List<CharacteristicsGroup> characteristicsGroups = [];
        foreach (var toltCriteria in activeToltCriteria)
        {
            // The suffix lambda is evaluated per name. For example, if the builder passes
            // "Flatness" for a toy named "Plate", the descriptive name becomes "Flatness - Plate".
            if (CanCreateCharacteristicsGroup(toltCriteria, (name => name + " - " + criteriaVm.GetToy().Name),
                    out var characteristicsGroup))
            {
                characteristicsGroups.Add(characteristicsGroup);
            }
        }

        // The thing is returned even when none of its criteria yields a group; in that case its
        // group list is empty.
        return new ThingToCharacteristicsGroups(criteriaVm.GetToy(),
            criteriaVm.GetToy().Name, characteristicsGroups);
    }
    
    /// <summary>
    /// Uses the try pattern: the out group is null whenever false is returned. On success, the
    /// group has the built characteristic as its head and an empty child list.
    /// </summary>
    private bool CanCreateCharacteristicsGroup(ITolerancedCriteriaDouble tolCriteriaDouble, Func<string, string> getDescriptiveName, out CharacteristicsGroup? characteristicsGroup)
    {
        characteristicsGroup = null;
        
        if (!_characteristicBuilder.CanBuild(tolCriteriaDouble, getDescriptiveName, out var characteristicActualNominal))
        {
            return false;
        }
        
        characteristicsGroup = new CharacteristicsGroup(characteristicActualNominal, []);
        
        return true;
    }

    /// <summary>
    /// Produces one entry per input item, in input order, and an empty input gives an empty list.
    /// </summary>
    public List<ThingToCharacteristicsGroups> Build([NoEnumeration] List<IHaveErrorStatistics> errorStatistics)
    {
        var thingToCharacteristicsGroups = new List<ThingToCharacteristicsGroups>();
        foreach (var errorStatistic in errorStatistics)
        {
            var vectorErrorStatistics = errorStatistic.Statistics;
            var toyName = errorStatistic.GetToy().Name;
            // The thing's name serves both as the group name and as the suffix for each
            // characteristic name, and the group description is left null.
            var characteristicsGroup = CreateCharacteristicsGroup(vectorErrorStatistics, toyName, null,
                (criteriaName => criteriaName + " - " + toyName));
            thingToCharacteristicsGroups.Add(new ThingToCharacteristicsGroups(errorStatistic.GetToy(), toyName,
                characteristicsGroup.YieldList()));
        }

        return thingToCharacteristicsGroups;
    }

    private CharacteristicsGroup CreateCharacteristicsGroup(IStatisticsBindable vectorErrorStatistics, string? name,
        string? description, Func<string, string> getDescriptiveName)
    {
        // The group's head characteristic is built from the name and description, and then the
        // child characteristics are built from the statistics.
        var groupCharacteristic = _characteristicBuilder.BuildGroupCharacteristic(name, description);
        var characteristics = _characteristicBuilder.Build(vectorErrorStatistics, getDescriptiveName);
        return new CharacteristicsGroup(groupCharacteristic, characteristics);
    }
}
