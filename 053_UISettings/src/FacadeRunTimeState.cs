using UI.Interfaces.Data;
using UI.Settings.Base;

namespace UI.Settings
{
    public class FacadeRunTimeState : SettingsViewModelBase, IFacadeRunTimeState
    {
        private bool _remeasureOutOfToleranceMode;
        private bool _iterativeRpsAlignmentMode;
        private bool _quickComparisonMode;

        /// <summary>
        /// Remeasure out of tolerance is to move the head over the decomposed points on the surface, only those points that failed in the iteration in the toolpath explorer
        /// </summary>
        public bool RemeasureOutOfToleranceMode
        {
            get => _remeasureOutOfToleranceMode;
            set
            {
                // Notifies only on real changes, which avoids redundant refreshes in bound views.
                if (value == _remeasureOutOfToleranceMode) return;

                _remeasureOutOfToleranceMode = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Iterative RPS alignment mode
        /// </summary>
        public bool IterativeRpsAlignmentMode
        {
            get => _iterativeRpsAlignmentMode;
            set
            {
                if (value == _iterativeRpsAlignmentMode) return;

                _iterativeRpsAlignmentMode = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Quick comparison (last to nominal)
        /// </summary>
        public bool QuickComparisonMode
        {
            get => _quickComparisonMode;
            set
            {
                if (value == _quickComparisonMode) return;

                _quickComparisonMode = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Plain auto property that raises no change notification, so bindings will not see updates
        /// to it.
        /// </summary>
        public bool AllowCreationOfNewPlayToys {get; set;} = true;

    }
}
