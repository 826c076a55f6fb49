/*
 * Splits a list of toy view models into those implementing ICriteria and those implementing
 * IHaveErrorStatistics, and builds export groups for each kind with one shared ThingToQDASBuilder.
 * CreateQDASObjects returns both results together with their combined characteristic count. A kind
 * with no things yields null rather than an empty container, and it counts as zero. A view model
 * implementing both interfaces lands in both lists and is therefore exported under both kinds.
 * IsThingExportable applies the same test that the split uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology.Tolerance;
using UI.BusinessLogic.Models.QDAS.Characteristics;
using UI.BusinessLogic.Models.QDAS.ThingsToQDAS;
using UI.Interfaces;
using UI.Interfaces.Data;
using CharacteristicBuilder = UI.BusinessLogic.Models.QDAS.Characteristics.CharacteristicBuilder;
using ThingToQDASBuilder = UI.BusinessLogic.Models.QDAS.ThingsToQDAS.ThingToQDASBuilder;


namespace UI.BusinessLogic.Models.QDAS;

public class ExportableThingsFactory
{
    private readonly List<ICriteria> _criteriableThings;
    private readonly List<IHaveErrorStatistics> _errorStatistics;
    private readonly CreateTolerancedCriteriaSetSettings _settings;
    private readonly ThingToQDASBuilder _thingToQDASBuilder;

    public ExportableThingsFactory(Func<double?, string> getLengthDisplayValue,
        Func<double?, string> getAngleDisplayValue,
        List<ICriteria> criteriableThings,
        List<IHaveErrorStatistics> errorStatistics,
        CreateTolerancedCriteriaSetSettings settings)
    {
        _criteriableThings = criteriableThings;
        _errorStatistics = errorStatistics;
        _settings = settings;
        // The length and angle display formatters are handed only to the CharacteristicBuilder,
        // which formats the values of the characteristics.
        var characteristicsGroupsBuilder = new CharacteristicBuilder(getLengthDisplayValue, getAngleDisplayValue);
        _thingToQDASBuilder = new Models.QDAS.ThingsToQDAS.ThingToQDASBuilder(characteristicsGroupsBuilder);
    }

    public static ExportableThingsFactory Create(Func<double?, string> getLengthDisplayValue,
        Func<double?, string> getAngleDisplayValue,
        List<IToyViewModel> toyVms, CreateTolerancedCriteriaSetSettings settings)
    {
        // OfType keeps the input order and drops items that match neither interface.
        var criteria = toyVms.OfType<ICriteria>().ToList();
        var errorStatistics = toyVms.OfType<IHaveErrorStatistics>().ToList();

        return new ExportableThingsFactory(getLengthDisplayValue, getAngleDisplayValue, criteria, errorStatistics, settings);
    }

    public (ThingsWithCharacteristicsGroups? criteriaCharacteristicsGroups, ThingsWithCharacteristicsGroups? errorStatisticsCharacteristicsGroups, TotalCharacteristicsInFile count)
        CreateQDASObjects()
    {
        // Criteria are built before error statistics, and both are rebuilt on every call, since
        // nothing is cached.
        var criteriaCharacteristicsGroups = CriteriaToQDAS();
        var errorStatisticsCharacteristicsGroups = ErrorStatisticsToQDAS();

        var characteristicsCountCriteria = criteriaCharacteristicsGroups?.CharacteristicsCount ?? 0;
        var characteristicsCountErrorStatistics = errorStatisticsCharacteristicsGroups?.CharacteristicsCount ?? 0;
        
        // Example: 4 criteria characteristics and no error-statistics things give a total of 4 + 0
        // = 4.
        var count = new TotalCharacteristicsInFile(characteristicsCountCriteria + characteristicsCountErrorStatistics);

        return (criteriaCharacteristicsGroups, errorStatisticsCharacteristicsGroups, count);
    }
    
    /// <summary>
    /// Returns null when there are no criteria things, so the builder is never called with an empty
    /// list.
    /// </summary>
    [CanBeNull]
    private ThingsWithCharacteristicsGroups CriteriaToQDAS()
    {
        if (_criteriableThings.Any())
        {
            return _thingToQDASBuilder.Build(_criteriableThings, _settings);
        }

        return null;
    }
    
    /// <summary>
    /// Returns null when there are no error-statistics things, mirroring CriteriaToQDAS.
    /// </summary>
    [CanBeNull]
    private ThingsWithCharacteristicsGroups ErrorStatisticsToQDAS()
    {
        if (_errorStatistics.Any())
        {
            return _thingToQDASBuilder.Build(_errorStatistics);
        }

        return null;
    }
    
    public static bool IsThingExportable(IToyViewModel toyVm)
    {
        return toyVm is ICriteria || toyVm is IHaveErrorStatistics;
    }
}
