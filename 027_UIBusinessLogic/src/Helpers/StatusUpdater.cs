/*
 * Holds the header and message shown by a progress dialog and raises a change notification
 * whenever either one actually changes, so a bound view can refresh.
 */
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.Helpers
{
    public class StatusUpdater : GarsaliaLightVmBase, IProgressDialogStatusUpdater
    {
        public StatusUpdater()
        {
            
        }

        /// <summary>
        /// Null arguments fall back to the localized default header and message, and only this path
        /// applies those defaults.
        /// </summary>
        private StatusUpdater(string header = null, string message = null)
        {
            this.LocalizedHeader = header ?? Strings.Please_Wait___;
            this.LocalizedMessage = message ?? PropertyStrings.An_operation_is_in_progress___;
        }

        /// <summary>
        /// Copies header and message from an existing status; a null argument throws
        /// NullReferenceException before any field is set.
        /// </summary>
        public StatusUpdater(IProgressDialogStatus statusUpdater) : this(statusUpdater.LocalizedHeader,
                                                                         statusUpdater.LocalizedMessage)
        {
        }

        #region public IProgressDialogStatusUpdater Members

        private string _header;
        public string LocalizedHeader
        {
            get { return _header; }
            set
            {
                // An equal value returns early so no redundant PropertyChanged is raised, and
                // LocalizedMessage uses the same guard.
                if (_header == value)
                {
                    return;
                }

                _header = value;
                RaisePropertyChanged(nameof(LocalizedHeader));
            }
        }

        private string _message;
        public string LocalizedMessage
        {
            get { return _message; }
            set
            {
                if (_message == value)
                {
                    return;
                }

                _message = value;
                RaisePropertyChanged(nameof(LocalizedMessage));
            }
        }

        /// <summary>
        /// Nulls are stored as given here, unlike in the constructor, and the header is set before
        /// the message.
        /// </summary>
        public void Update(string header, string message)
        {
            this.LocalizedHeader = header;
            this.LocalizedMessage = message;
        }

        public void Update(string message)
        {
            this.LocalizedMessage = message;
        }

        #endregion public IProgressDialogStatusUpdater Members
    }
}
