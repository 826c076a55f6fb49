/*
 * Collects what goes into one export: the characteristics of criteria things and of
 * error-statistics things, a logical grouping built for each, project info, the part serial
 * number, a part node, the creation time and the total characteristic count. Create is the only
 * way to obtain an instance. GetKValues flattens all the parts into one list in a fixed order.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core.Annotations;
using UI.BusinessLogic.Models.QDAS.LogicalGrouping;
using UI.BusinessLogic.Models.QDAS.ThingsToQDAS;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Models.QDAS;

public class QDASObjects
{
    public static QDASObjects Create([Injected] ExportableThingsFactory exportableThingsFactory,
        [Injected] IProjectSettings projectSettings)
    {
        // The part node is always numbered 1.
        var partNodeInfo = new PartNodeKFieldValue(1);

        (ThingsWithCharacteristicsGroups? criteria, ThingsWithCharacteristicsGroups? errorStatistics, TotalCharacteristicsInFile
                totalCharacteristicsInFile) =
            exportableThingsFactory.CreateQDASObjects();

        // A missing kind is replaced by an empty container, so the logical grouping and GetKValues
        // never receive null.
        var criteriaCharacteristics = criteria ?? ThingsWithCharacteristicsGroups.CreateEmptyThingsWithCharacteristicsGroups();
        var errorStatisticsCharacteristics = errorStatistics ?? ThingsWithCharacteristicsGroups.CreateEmptyThingsWithCharacteristicsGroups();
        
        var logicalGroupBuilder = new LogicalGroupBuilder();
        
        var logicalGroupingCriteriaCharacteristics = logicalGroupBuilder.Create(criteriaCharacteristics);
        var logicalGroupingErrorStatisticsCharacteristics = logicalGroupBuilder.Create(errorStatisticsCharacteristics);
        
        var projectInfo = new ProjectInfoKFields(projectSettings);
        var part = new SerialNumberKField(projectSettings.SerialNumber);
        // The local time is captured once, at creation, and GetKValues later reports that same
        // moment.
        var currentDateTime = new DateTimeKField(System.DateTime.Now); 
        return new QDASObjects
        {
            TotalCharacteristicsInFile = totalCharacteristicsInFile,
            ProjectInfoKFields = projectInfo,
            DateTime = currentDateTime,
            PartSerialNumber = part,
            PartInfo = partNodeInfo,
            CriteriaCharacteristics = criteriaCharacteristics, 
            ErrorStatisticsCharacteristics = errorStatisticsCharacteristics, 
            LogicalGroupingCriteriaCharacteristics = logicalGroupingCriteriaCharacteristics, 
            LogicalGroupingComparisonCharacteristics = logicalGroupingErrorStatisticsCharacteristics
        };
    }

    private QDASObjects()
    {
    }

    public TotalCharacteristicsInFile TotalCharacteristicsInFile { get; init; }
    private ProjectInfoKFields ProjectInfoKFields { get; init; }
    private DateTimeKField DateTime { get; init; }
    private SerialNumberKField PartSerialNumber { get; init; }
    private PartNodeKFieldValue PartInfo { get; init; }
    private ThingsWithCharacteristicsGroups CriteriaCharacteristics { get; init; }
    private ThingsWithCharacteristicsGroups ErrorStatisticsCharacteristics { get; init; }
    private LogicalGroup LogicalGroupingCriteriaCharacteristics { get; init; }
    private LogicalGroup LogicalGroupingComparisonCharacteristics { get; init; }
    
    /// <summary>
    /// The total characteristic count comes first, then project info, the criteria and
    /// error-statistics characteristics, the part node, both logical groupings, and finally the
    /// time and the serial number.
    /// </summary>
    public List<IKFieldValue> GetKValues()
    {
        List<IKFieldValue> all = [
            TotalCharacteristicsInFile, 
        ];
        all.AddRange(ProjectInfoKFields.KValues);
        all.AddRange(CriteriaCharacteristics.KValues);
        all.AddRange(ErrorStatisticsCharacteristics.KValues);
        all.Add(PartInfo);
        all.AddRange(LogicalGroupingCriteriaCharacteristics.KValues);
        all.AddRange(LogicalGroupingComparisonCharacteristics.KValues);
        all.Add(DateTime);
        all.Add(PartSerialNumber);
        return all;

    }
}
