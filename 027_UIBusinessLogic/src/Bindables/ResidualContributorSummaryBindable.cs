/*
 * Presents one residual contributor of an alignment for display and editing, with bindables for
 * its linear and angular fit results, its overall, angular and linear weights, and a remove
 * button, each built lazily and then kept. Weight values are read from the first linear-angular
 * weight toy among the contributor cubby's children, or from a kept placeholder toy while the
 * cubby has none. Every weight edit is sent through InsertOrUpdateWeightCommand, together with
 * that toy and the cubby. UpdateSummary swaps in a new summary and calls ProcessorRefresh, which
 * clears the cached overall-weight flag and then raises change notifications.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class ResidualContributorSummaryBindable
        : RefreshableVmBase
    {
        private readonly Alignment _toy;
        private readonly IFacade _facade;
        private FitSummaryBindable _linearResults;
        private AngularFitResultsBindable _angularResults;
        /// <summary>
        /// Placeholder weight toy used only while the contributor cubby has no weight child. It is
        /// discarded once a real weight toy is found.
        /// </summary>
        private WeightToyLinearAngular _dummy;
        private IToyViewModel _contributorVm;
        /// <summary>
        /// Tri-state cache for UsingOverallWeight: null means not yet computed. ProcessorRefresh
        /// resets it so the flag is read again from the current weight.
        /// </summary>
        private bool? _usingOverallWeight;
        private BoolValue _includeOverallWeight;
        private UnitlessValue _overallweight;
        private BoolValue _includeAngularWeight;
        private UnitlessValue _angularweight;
        private BoolValue _includeLinearWeight;
        private UnitlessValue _linearWeight;
        /// <summary>
        /// Optional callback that gates the remove button; a null callback counts as allowing
        /// removal.
        /// </summary>
        private readonly Func<bool> _canRemoveItem;
        private readonly Func<double, bool> _isOutsideLinearTolerance;
        private readonly Func<double, bool> _isOutsideAngularTolerance;
        private ButtonValue _onRemoveFeature;

        public ResidualContributorSummaryBindable(
            Alignment toy,
            ResidualContributorSummary summary,
            IFacade facade,
            RelationshipAlignmentSettingsBindable settings,
            Func<bool> canRemoveItem,
            Func<double, bool> isOutsideLinearTolerance,
            Func<double, bool> isOutsideAngularTolerance)
        {
            _facade = facade;
            _canRemoveItem = canRemoveItem;
            _isOutsideLinearTolerance = isOutsideLinearTolerance;
            _isOutsideAngularTolerance = isOutsideAngularTolerance;
            _toy = toy;
            Summary = summary;
            Settings = settings;

            // The passed summary object itself is modified here: a missing WeightUsed is filled
            // with a default linear-angular weight value.
            if (summary.WeightUsed == null)
            {
                summary.WeightUsed = WeightToyFactory.CreateDefault<WeightLinearAngularValue>();
            }
        }

        private WeightToyLinearAngular InnerWeight
        {
            get
            {
                // Only the first child toy of type WeightToyLinearAngular is used; other child
                // toys are skipped.
                var weight = Summary.ResidualCubbyToyPair.cubby.GetChildren().Select(c => c.GetToy()).OfType<WeightToyLinearAngular>().FirstOrDefault();
                if (weight != null)
                {
                    _dummy = null;
                    return weight;
                }
                // The placeholder starts with weight 1.0 and is named after the contributor toy
                // plus a localized suffix. It is kept, so repeated reads and the weight commands
                // all get the same instance.
                return _dummy ?? (_dummy = new WeightToyLinearAngular(_toy, 1.0) {Name = Summary.ResidualCubbyToyPair.toy.Name + Strings._Weight});
            }
        }

        private WeightLinearAngularValue GetInnerWeightValue()
        {
            return InnerWeight.GetWeightValueOrDefault(_toy);
        }
        public IToyViewModel ContributorVm
        {
            // The cached view model is reused only while it still wraps the summary's current toy.
            // After UpdateSummary brings a different toy, it is rebuilt through GetViewModel.
            get { return _contributorVm != null && _contributorVm.GetToy() == Summary.ResidualCubbyToyPair.toy ? _contributorVm : (_contributorVm = BuildingExtensionMethods.GetViewModel(Summary.ResidualCubbyToyPair.toy, _facade)); }
        }
        private RelationshipAlignmentSettingsBindable Settings { get; }

        public bool IsFeatureValid
        {
            get { return Summary.IsValid; }
        }

        [Refreshable]
        public FitSummaryBindable LinearResults
        {
            // Built once, but the lambda reads Summary on each call, so a later summary
            // replacement is seen without recreating the bindable.
            get { return _linearResults ?? (_linearResults = new FitSummaryBindable(_facade, _toy, () => Summary.SummaryResultsLinear, _isOutsideLinearTolerance)); }
        }
        

        [Refreshable]
        public AngularFitResultsBindable AngleResults
        {
            // When angular results are null or empty, null is passed in their place. An empty
            // result set is therefore given the same way as a missing one.
            get { return _angularResults ?? (_angularResults = new AngularFitResultsBindable(_facade, () => (AreAngularResultsInvalid ? null :  Summary.SummaryResultsAngular).YieldList(), _isOutsideAngularTolerance)); }
        }

        public bool HideAngularResults => Summary.SummaryResultsAngular == null;

        public bool HideLinearResults => Summary.SummaryResultsLinear == null;

        /// <summary>
        /// Unlike HideAngularResults, an empty collection also counts here, not only null.
        /// </summary>
        private bool AreAngularResultsInvalid => Summary.SummaryResultsAngular == null || Summary.SummaryResultsAngular.Count == 0;

        private bool UsingOverallWeight
        {
            get
            {
                var usingOverall = _usingOverallWeight ?? false;
                if (_usingOverallWeight != null)
                {
                    return usingOverall;
                }
                // The flag is true when the overall weight's magnitude exceeds 1e-14. For example,
                // 0.5 gives true and 0.0 gives false. The result is then kept until the next
                // ProcessorRefresh.
                usingOverall = Math.Abs(InnerWeight.GetWeightValueOrDefault(_toy).OverallWeight) > 1e-14;
                _usingOverallWeight = usingOverall;
                return usingOverall;
            }
        }
        [Refreshable]
        public BoolValue IncludeOverallWeight
        {
            get
            {
                // Checking the box writes an overall weight of 1.0, and unchecking writes 0.0. The
                // box shows the cached UsingOverallWeight, so its state follows the new weight
                // only after a refresh clears the cache.
                return _includeOverallWeight ?? (_includeOverallWeight = new BoolValue(() => PropertyStrings.Overall_Weight, DisplayPropertyTooltip.None)
                {
                    DataSource = () => UsingOverallWeight,
                    CommandWhenChanged = (val) => InsertOrUpdateWeightCommand.OverallWeight(_facade, _toy, InnerWeight, Summary.ResidualCubbyToyPair.cubby, _toy, val ? 1.0 : 0.0),
                    EnabledCheck = () => !_toy.Locked
                });
            }
        }
        [Refreshable]
        public UnitlessValue OverallWeight
        {
            get
            {
                // Hidden unless UsingOverallWeight is true. It is editable only while the live
                // overall weight is nonzero beyond 1e-14 and the toy is unlocked; values below 0
                // are not accepted.
                return _overallweight ?? (_overallweight = new UnitlessValue(() => _facade, () => PropertyStrings.Overall_Weight)
                {
                    DataSource = () => GetInnerWeightValue().OverallWeight,
                    MinValue = 0,
                    CommandWhenChanged = (val) => InsertOrUpdateWeightCommand.OverallWeight(_facade, _toy, InnerWeight, Summary.ResidualCubbyToyPair.cubby, _toy, val),
                    EnabledCheck = () => !GetInnerWeightValue().OverallWeight.IsZeroWithinTolerance(1e-14) && !_toy.Locked,
                    VisibilityCheck = () => UsingOverallWeight
                });
            }
        }

        [Refreshable]
        public BoolValue IncludeAngularWeight
        {
            get
            {
                // Checked when the angular weight's magnitude exceeds 1e-14, and toggling writes
                // 1.0 or 0.0. It can be edited only when the overall weight is nonzero,
                // UsingOverallWeight is true and the toy is unlocked.
                return _includeAngularWeight ?? (_includeAngularWeight = new BoolValue(() => PropertyStrings.Angular_Weight, DisplayPropertyTooltip.None)
                {
                    DataSource = () => Math.Abs(GetInnerWeightValue().AngularWeight) > 1e-14,
                    CommandWhenChanged = (val) => InsertOrUpdateWeightCommand.AngularWeight(_facade, _toy, InnerWeight, Summary.ResidualCubbyToyPair.cubby, _toy, val ? 1.0 : 0.0),
                    EnabledCheck = () => !GetInnerWeightValue().OverallWeight.IsEqualWithinTolerance(0, 1e-14) && UsingOverallWeight && !_toy.Locked
                });
            }
        }
        [Refreshable]
        public UnitlessValue AngularWeight
        {
            get
            {
                // Enabled only while the angular weight itself is nonzero. For example, typing 0
                // disables the field until the include box writes 1.0 again.
                return _angularweight ?? (_angularweight = new UnitlessValue(() => _facade, () => PropertyStrings.Angular_Weight)
                {
                    DataSource = () => GetInnerWeightValue().AngularWeight,
                    MinValue = 0,
                    CommandWhenChanged = (val) => InsertOrUpdateWeightCommand.AngularWeight(_facade, _toy, InnerWeight, Summary.ResidualCubbyToyPair.cubby, _toy, val),
                    EnabledCheck = () => !GetInnerWeightValue().AngularWeight.IsEqualWithinTolerance(0, 1e-14) && UsingOverallWeight && !_toy.Locked
                });
            }
        }
        [Refreshable]
        public BoolValue IncludeLinearWeight
        {
            get
            {
                // Follows the same pattern as IncludeAngularWeight, applied to the linear weight
                // under the distance-weight label.
                return _includeLinearWeight ?? (_includeLinearWeight = new BoolValue(() => PropertyStrings.Distance_Weight, DisplayPropertyTooltip.None)
                {
                    DataSource = () => Math.Abs(GetInnerWeightValue().LinearWeight) > 1e-14,
                    CommandWhenChanged = (val) => InsertOrUpdateWeightCommand.LinearWeight(_facade, _toy, InnerWeight, Summary.ResidualCubbyToyPair.cubby, _toy, val ? 1.0 : 0.0),
                    EnabledCheck = () => !GetInnerWeightValue().OverallWeight.IsEqualWithinTolerance(0, 1e-14) && UsingOverallWeight && !_toy.Locked
                });
            }
        }
        [Refreshable]
        public UnitlessValue LinearWeight
        {
            get
            {
                // Follows the same enable rule as AngularWeight: setting the linear weight to 0
                // disables the field until IncludeLinearWeight restores 1.0.
                return _linearWeight ?? (_linearWeight = new UnitlessValue(() => _facade, () => PropertyStrings.Distance_Weight)
                {
                    DataSource = () => GetInnerWeightValue().LinearWeight,
                    MinValue = 0,
                    CommandWhenChanged = (val) => InsertOrUpdateWeightCommand.LinearWeight(_facade, _toy, InnerWeight, Summary.ResidualCubbyToyPair.cubby, _toy, val),
                    EnabledCheck = () => !GetInnerWeightValue().LinearWeight.IsEqualWithinTolerance(0, 1e-14) && UsingOverallWeight && !_toy.Locked
                });
            }
        }

        /// <summary>
        /// Setting this directly raises no notifications; UpdateSummary also runs ProcessorRefresh.
        /// </summary>
        public ResidualContributorSummary Summary { get; set; }

        [Refreshable]
        public ButtonValue OnRemoveFeature
        {
            get
            {
                return _onRemoveFeature ?? (_onRemoveFeature = new ButtonValue(() => PropertyStrings.Remove_Feature, () => PropertyStrings.Remove_Feature, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
                    {
                        OnUserClicked = () => new DeleteCommand(_facade, Summary.ResidualCubbyToyPair.cubby.Yield(), DeletionMode.Default),
                        EnabledCheck = () => (_canRemoveItem?.Invoke() ?? true) && !_toy.Locked
                    }
                );
            }
        }

        public void UpdateSummary(ResidualContributorSummary summary)
        {
            Summary = summary;
            ProcessorRefresh();
        }

        public override void ProcessorRefresh()
        {
            // Cleared first, so that values read during or after the base refresh recompute the
            // flag from the current weight instead of the stale cached value.
            _usingOverallWeight = null;
            base.ProcessorRefresh();
            // These members carry no Refreshable attribute, so they are notified here by name.
            RaisePropertyChanged(nameof(Summary));
            RaisePropertyChanged(nameof(IsFeatureValid));
            RaisePropertyChanged(nameof(HideAngularResults));
            RaisePropertyChanged(nameof(HideLinearResults));
            RaisePropertyChanged(nameof(AreAngularResultsInvalid));
            RaisePropertyChanged(nameof(ContributorVm));
        }

    }
}
