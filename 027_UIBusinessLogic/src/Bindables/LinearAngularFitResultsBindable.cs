/*
 * Presents an alignment's linear and angular fit results for display. It stores delegates that
 * supply the result lists and the tolerance checks, and passes them on to child summary bindables.
 * Each child is built on first read and reused after that. The delegates are never called here, so
 * results are fetched only when the children use them. ProcessorRefresh runs the base refresh and
 * then announces IsAlignmentValid again, so bound views re-read it.
 */
using System;
using System.Collections.Generic;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;

namespace UI.BusinessLogic.Bindables
{
    public class LinearAngularFitResultsBindable : RefreshableVmBase
    {
        private readonly Func<List<FitResults>> _linearResults;
        private readonly Func<List<FitResults>> _angularResults;
        private readonly Func<double, bool> _isOutsideLinearTolerance;
        private readonly Func<double, bool> _isOutsideAngularTolerance;
        private FitSummaryBindable _overallLinear;
        private AngularFitResultsBindable _overallAngular;
        private readonly IFacade _facade;
        private readonly Alignment _alignment;

        /// <summary>
        /// The `as` cast yields null when the alignment is null or its Behavior is not an
        /// AlignmentRelationship.
        /// </summary>
        public AlignmentRelationship Behavior => _alignment?.Behavior as AlignmentRelationship;

        public LinearAngularFitResultsBindable(IFacade facade, Alignment alignment, Func<List<FitResults>> linearResults, Func<List<FitResults>> angularResults, Func<double, bool> isOutsideLinearTolerance, Func<double, bool> isOutsideAngularTolerance)
        {
            _facade = facade;
            _alignment = alignment;
            _angularResults = angularResults;
            _isOutsideLinearTolerance = isOutsideLinearTolerance;
            _isOutsideAngularTolerance = isOutsideAngularTolerance;
            _linearResults = linearResults;
        }

        /// <summary>
        /// Built lazily with ??. Later reads return the same instance, which keeps the delegates
        /// captured in the constructor.
        /// </summary>
        [Property(Group.Summary, false, Composite = CompositeGroup.RelationshipSummary)]
        public FitSummaryBindable OverallLinearResults => _overallLinear ?? (_overallLinear = new FitSummaryBindable(_facade, _alignment, _linearResults, _isOutsideLinearTolerance));

        /// <summary>
        /// Unlike the linear summary, the angular one is built without the alignment.
        /// </summary>
        [Property(Group.Summary, false, Composite = CompositeGroup.RelationshipSummary)]
        public AngularFitResultsBindable OverallAngularResults => _overallAngular ?? (_overallAngular = new AngularFitResultsBindable(_facade, _angularResults, _isOutsideAngularTolerance));

        /// <summary>
        /// Reads true exactly when the alignment has no invalid computation reason set.
        /// </summary>
        [Property(Group.Summary, false, Composite = CompositeGroup.RelationshipSummary)]
        public bool IsAlignmentValid => _alignment.InvalidComputationReason == null;

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // IsAlignmentValid is computed on every read and has no backing field, so only this
            // explicit notification makes views pick up a change after a refresh.
            RaisePropertyChanged(nameof(IsAlignmentValid));
        }
    }
}
