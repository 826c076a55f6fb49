/*
 * Holds a completed-work percentage for a progress view, raising property-change notifications
 * only when a value actually changes. Each UpdateProgress call also marks progress as determinate.
 * The count/total overload converts to a whole percentage first, and the subclass invokes a
 * callback when progress moves from zero to a positive value.
 */
using System;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Dialogs;

namespace UI.BusinessLogic.Helpers
{
	/// <summary>
    /// meant to be passed in to a loop which needs to provide IUpdateProgress to instrumentation
    /// </summary>
    public class ProgressUpdater : GarsaliaLightVmBase, IUpdateProgressViewModel, GARSALIA.Core.IUpdateProgress
    {
        private int _completed;
        /// <summary>
        /// Starts true so the view shows indeterminate progress until the first UpdateProgress
        /// call; setting Completed directly, as the int constructor does, leaves it true.
        /// </summary>
        private bool _indeterminateProgress = true;

        public ProgressUpdater(){}

        public ProgressUpdater(int progress)
        {
            // leave indeterminate logic to the setter
            Completed = progress;
        }

        public int Completed
        {
            get => _completed;
            set
            {
                if (value == _completed) return;
                _completed = value;
                RaisePropertyChanged("Completed");
            }
        }

        public bool IndeterminateProgress
        {
            get => _indeterminateProgress;
            set
            {
                if (_indeterminateProgress == value) return;
                _indeterminateProgress = value;
                RaisePropertyChanged("IndeterminateProgress");
            }
        }

        public virtual void UpdateProgress(int progress)
        {
            Completed = progress;
            IndeterminateProgress = false;
        }

        public void UpdateProgress(ulong count, ulong total)
        {
            // the previous interface method allow a specific start, whereas this inteface member is always 0
            var progress = 0;
            if (total > 0)
                progress = (int)(count * 100.0 / total);

            UpdateProgress(progress);
        }
    }

    public class ProgressUpdaterWithBegin : ProgressUpdater
    {
        public Action OnProgessBegun { get; set; }
        
        
        public override void UpdateProgress(int progress)
        {
            // Fires on the step from 0 to any positive value, such as 0 then 5; if progress later
            // returns to 0, the next positive value fires it again.
            if ( Completed == 0 && progress > 0)
                OnProgessBegun?.Invoke();
            
            base.UpdateProgress(progress);
        }
    }
}
