/*
 * Turns a lower/upper deviation into the tolerance K-fields of one characteristic, formatting
 * values with the supplied unit converter.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;

namespace UI.BusinessLogic.Models.QDAS.Characteristics.QDASTolerances;

public class CoordinateToleranceKFieldsBuilder : IBuildToleranceKFields
{
    private readonly IToleranceDeviation _deviation;
    private readonly Func<double?, string> _toExportUnits;

    public CoordinateToleranceKFieldsBuilder(IToleranceDeviation deviation, Func<double?, string> toExportUnits)
    {
        _deviation = deviation;
        _toExportUnits = toExportUnits;
    }

    /// <summary>
    /// Every field is keyed by the given characteristic number.
    /// </summary>
    public List<IKFieldValue> CreateToleranceKFields(int characteristicsNum)
    {
        var tolerances = new List<IKFieldValue>();

        var useLow = _deviation.UseLower;
        if (useLow)
            tolerances.Add(new CharacteristicLowToleranceKFieldValue(characteristicsNum, _toExportUnits(_deviation.Lower)));

        var useHigh = _deviation.UseUpper;
        if (useHigh)
            tolerances.Add(new CharacteristicHighToleranceKFieldValue(characteristicsNum, _toExportUnits(_deviation.Upper)));
        
        
        // Both limit-type fields are always added, RealNumber for a used side and Unlimited
        // otherwise. Example: UseLower true and UseUpper false give a low tolerance field, a
        // RealNumber lower limit and an Unlimited upper limit, three fields in all.
        var lowLimitType = useLow ? LimitKField.LimitType.RealNumber : LimitKField.LimitType.Unlimited;
        tolerances.Add(new LowerLimitKField(characteristicsNum, lowLimitType));
        
        var highLimitType = useHigh ? LimitKField.LimitType.RealNumber : LimitKField.LimitType.Unlimited;
        tolerances.Add(new UpperLimitKField(characteristicsNum, highLimitType));

        return tolerances;
    }
}
