/*
 * Turns a criteria detail into report row data. A plain detail gives one CriteriaRowInfo filled
 * from its bound display texts. A GD&T detail gives a GDTCriteriaRowInfo whose cells come from the
 * GD&T label factory and evaluation status. For a GD&T pattern detail, the main row is followed by
 * rows for each feature evaluation, found by recursion. The method is an iterator, so nothing is
 * read until the caller enumerates it.
 */
using System.Collections;
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using static GARSALIA.GDT.GDTResults_old;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;

namespace UI.Reporting.Wpf.Reports;

public class CriteriaInfoExtractor
{
    /// <summary>
    /// nameOverride replaces the displayed name. Nested feature rows are extracted without it, so
    /// they keep their own names.
    /// </summary>
    public IEnumerable<CriteriaRowInfo> ExtractCriteriaInfo(ICriteriaDetail detail, string nameOverride = null)
    {
        if (detail.CriteriaDisplayFactory is not IGdtCriteriaDisplaySingleFactory gdtFactory)
        {
            yield return new CriteriaRowInfo
            {
                Name = nameOverride ?? detail.Name.BindableText,
                Nominal = detail.Nominal.BindableText,
                Actual = detail.Actual.BindableText,
                Delta = detail.Delta.BindableText,
                Tolerance = detail.ToleranceString,
                AmtOut = detail.AmtOut.BindableText,
                CriteriaDetail = detail,
                CharacteristicsId = detail.CharacteristicId.BindableText,
            };
        }
        else
        {
            var criteriaGdt = gdtFactory.CriteriaGDT;
            var results = criteriaGdt.Results;
            var labelFactory = gdtFactory.CreateGdtLabelFactory();

            var rowInfo = new GDTCriteriaRowInfo
            {
                Name = detail.Name.BindableText,
                NameOverride = nameOverride,
                CriteriaGDT = criteriaGdt,
                CriteriaDetail = detail,
                CharacteristicsId = detail.CharacteristicId.BindableText,
            };

            if (results == null)
            {
                // With no results, IsInvalid makes GDTCriteriaRowInfo emit dashes, and GDTStatus
                // below becomes null.
                rowInfo.IsInvalid = true; // set to invalid so that the cells can be set properly
            }
            else if (results is not GDTEvalUnknown)
            {
                // An unknown evaluation skips this block, leaving the value strings null while the
                // status is still taken from the results.
                rowInfo.Nominal = labelFactory.CreateNominalLabel();
                rowInfo.Actual = labelFactory.CreateMeasuredDeviationLabel();
                rowInfo.Delta = labelFactory.CreateMeasuredDeviationLabel();
                rowInfo.Tolerance = labelFactory.CreateToleranceLabel();
                rowInfo.AmtOut = detail.AmountOutString;
            }

            rowInfo.GDTStatus = results?.GetStatus();
            yield return rowInfo;

            // Child rows are yielded after the parent row, in FeatureEvaluations order, and each
            // child may itself expand if it is a pattern.
            if (detail is GDTPatternCriteriaDetailViewModel groupVm)
            {
                foreach (var groupFeatEval in groupVm.FeatureEvaluations)
                {
                    foreach (var groupItemDetail in ExtractCriteriaInfo(groupFeatEval))
                    {
                        yield return groupItemDetail;
                    }
                }
            }
        }
    }
}
