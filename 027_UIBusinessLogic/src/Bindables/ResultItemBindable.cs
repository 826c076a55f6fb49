/*
 * Wraps one cross-section analysis result item for binding. The point count, min/max error and
 * tolerance flags are created on the first getter call and reused afterwards. Their DataSource
 * lambdas read the result item on every refresh. Tolerance flags use a caller-supplied predicate.
 * A button removes the plane input behind this cut through a DeleteCommand. Equality and hashing
 * depend only on the section cut, so two wrappers for the same cut compare equal.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables {
    public class ResultItemBindable : RefreshableVmBase {
        private readonly CrossSectionAnalysisResultItem _resultItem;
        private readonly IFacade _facade;
        private readonly Func<double, bool> _isOutsideTol;

        /// <summary>
        /// Most members reach the item through ?., but ResultPlane and the remove button's lambdas
        /// read it directly and so need a non-null item.
        /// </summary>
        public ResultItemBindable(CrossSectionAnalysisResultItem resultItem, IFacade facade, Func<double, bool> isOutsideTol) {
            _resultItem = resultItem;
            _facade = facade;
            _isOutsideTol = isOutsideTol;
        }

        [Refreshable]
        public TextValue CutName => _facade.ViewModelManager.ViewModelForToy(_resultItem?.SectionCut)?.Name as TextValue;

        [Refreshable]
        public IntValue CutPointCount {
            get {
                // Created once and then reused, so bindings keep seeing the same instance across
                // refreshes.
                if (_cutPointCount == null) {
                    // The VisibilityCheck hides the count whenever CutIsValid is false.
                    _cutPointCount = new IntValue(() => _facade, () => Strings.Points, isReadOnly: true) {
                        DataSource = () => _resultItem?.PointCount,
                        VisibilityCheck = () => CutIsValid
                    };
                }

                return _cutPointCount;
            }
        }

        private IntValue _cutPointCount;

        [Refreshable]
        public LengthValue CutMinError {
            get {
                if (_cutMinError == null) {
                    _cutMinError = new LengthValue(() => _facade, () => PropertyStrings.DataMinVal, readOnly: true) {
                        DataSource = () => _resultItem?.MinError,
                        VisibilityCheck = () => CutIsValid
                    };
                }

                return _cutMinError;
            }
        }

        private LengthValue _cutMinError;

        [Refreshable]
        public LengthValue CutMaxError {
            get {
                if (_cutMaxError == null) {
                    _cutMaxError = new LengthValue(() => _facade, () => PropertyStrings.Max_Error, readOnly: true) {
                        DataSource = () => _resultItem?.MaxError,
                        VisibilityCheck = () => CutIsValid
                    };
                }

                return _cutMaxError;
            }
        }

        private LengthValue _cutMaxError;

        [Refreshable]
        public BoolValue IsMinOutsideTolerance {
            get {
                // True only when MinError has a value and the predicate rejects it. A missing
                // error gives false rather than null.
                return _isMinOutsideTolerance ?? (_isMinOutsideTolerance = new BoolValue(() => Strings.Outside_Tolerance) {
                    DataSource = () => _resultItem?.MinError is {} val && _isOutsideTol(val)
                });
            }
        }

        private BoolValue _isMinOutsideTolerance;

        [Refreshable]
        public BoolValue IsMaxOutsideTolerance {
            get {
                // Same rule as the min flag, applied to MaxError.
                return _isMaxOutsideTolerance ?? (_isMaxOutsideTolerance = new BoolValue(() => Strings.Outside_Tolerance) {
                    DataSource = () => _resultItem?.MaxError is {} val && _isOutsideTol(val)
                });
            }
        }

        private BoolValue _isMaxOutsideTolerance;

        /// <summary>
        /// A null item or a null Valid both count as invalid, because only an explicit true passes.
        /// </summary>
        public bool CutIsValid => _resultItem?.Valid == true;

        public string IconResource => "CrossSectionIcon";

        /// <summary>
        /// Only an explicit Valid == false gives Hidden. A null item or a null Valid gives None,
        /// even though CutIsValid is false in both cases.
        /// </summary>
        public AdornmentIcon AdornmentIcon => _resultItem?.Valid == false ? AdornmentIcon.Hidden : AdornmentIcon.None;

        public PlaneToy ResultPlane => _resultItem.SectionPlane;

        public CrossSectionCutToy SectionCut => _resultItem?.SectionCut;

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Order = 3, Intersectable = true, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue ReverseViewFromCut => _resultItem?.SectionCut?.GetViewModel<CrossSectionCutToyViewModel>(_facade)?.ReverseViewDisplay;

        /// <summary>
        /// The button is labelled with the cut's name text, is disabled while the section cut is
        /// locked, and is built once on first access.
        /// </summary>
        [Refreshable]
        public ButtonValue RemovePlaneForCut => _removePlaneForCut ?? (_removePlaneForCut = new ButtonValue(() => CutName?.BindableText, () => null) {
            EnabledCheck = () => !_resultItem.SectionCut.Locked,
            OnUserClicked = () => {
                                // Finds the owning analysis from the cut, then the plane input
                                // tied to this result's plane. That input goes through Yield as
                                // the sequence DeleteCommand takes. The handler returns null after
                                // running the command.
                                var analysis = _resultItem.SectionCut.GetParentCrossSectionAnalysis();
                                var plane = _resultItem.SectionPlane;
                                new DeleteCommand(_facade, analysis.GetPlaneInputCubbyForPlaneToy(plane).Yield()).Run();
                                return null;
                            }
        });

        private ButtonValue _removePlaneForCut;

        /// <summary>
        /// AdornmentIcon and CutIsValid are not display values, so they are notified here before
        /// the base refresh.
        /// </summary>
        public override void ProcessorRefresh() {
            RaisePropertyChanged(nameof(AdornmentIcon));
            RaisePropertyChanged(nameof(CutIsValid));
            base.ProcessorRefresh();
        }

        public override bool Equals(object obj) {
            // Compares only SectionCut with ==. The result plane and the error values play no
            // part.
            var otherItem = obj as ResultItemBindable;
            return otherItem != null && otherItem.SectionCut == SectionCut;
        }

        public override int GetHashCode() {
            // Matches Equals by hashing the same SectionCut.
            return SectionCut.GetHashCode();
        }
    }
}
