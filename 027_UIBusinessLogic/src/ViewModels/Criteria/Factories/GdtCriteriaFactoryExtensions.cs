/*
 * Holds two helpers that dispatch on the runtime type of GD&T display factories and checks. One
 * collects the GD&T checks behind a single or multi factory; the other picks the label factory
 * that fits a criterion's check type.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using System.Data;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Tolerance.Label;
using UI.Interfaces.UI;
using System.Linq;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public static class GdtTolerancedCriteriaDisplayPropsFactoryHelper
    {
        public static List<GDTCheckToy> GetCheckToys(this IGdtCriteriaDisplayFactory gdtDisplayFactory)
        {
            // A single factory gives a list built from its one check, and a multi factory gives
            // one check per criterion in list order; any other implementation throws
            // NotImplementedException.
            return gdtDisplayFactory switch
            {
                GdtCriteriaDisplayFactory g => g.CheckToy.YieldList(),
                GdtCriteriaDisplayMultiFactory gm => gm.GdtCriteriaFactories.Select(factory => factory.CriteriaGDT.Check)
                    .ToList(),
                _ => throw new NotImplementedException()
            };
        }
    }

    internal static class GdtToleranceStringsFactoryBuilder
    {
        public static IGdtLabelFactory Create(CriteriaGDT criteriaGdt, IConvertDoubleToDisplayString d)
        {
            var evalAttempt = criteriaGdt.Results;
            // A missing check throws before dispatch. The type tests run in the order below, and a
            // check matching none of the three throws NotImplementedException.
            if (criteriaGdt.Check == null)
                throw new NoNullAllowedException();

            // The dimension factory receives the whole criteria, while the other two receive the
            // results and the typed check.
            if (criteriaGdt.Check is GDTCheckDimensionToy)
                return new GdtDimensionCheckToleranceLabelFactory(criteriaGdt, d);
            if (criteriaGdt.Check is GDTCheckCompositeToy ct)
                return new GdtCompositeCheckLabelFactory(evalAttempt, ct, d);
            if (criteriaGdt.Check is GDTCheckBasicTolToy tol)
                return NonDimensionGdtCheckWithLabelFactory.CreateNonComposite(evalAttempt, tol, d);
            
            throw new NotImplementedException();
        }
    }
}
