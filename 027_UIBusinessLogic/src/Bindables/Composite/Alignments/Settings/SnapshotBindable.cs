/*
 * Provides save and restore snapshot buttons for a group of alignments in the advanced settings.
 * Each button is built lazily on first read and then reused. Its label and enabled state are
 * callbacks, so they reflect the alignments at the moment the view asks. Both buttons are enabled
 * only while no alignment is locked, and each click creates a new command over the whole alignment
 * list.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using System.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Composite.Alignments.Settings
{
    public class SnapshotBindable : RefreshableVmBase
    {
        private readonly IFacade _facade;
        private List<Alignment> _alignments { get; }
        public SnapshotBindable(IFacade facade, List<Alignment> alignments) : base()
        {
            _facade    = facade;
            _alignments = alignments;
        }

        private ButtonValue _saveSnapshot;

        /// <summary>
        /// Sort order 45 places this button just before the restore button at 46.
        /// </summary>
        [Property(Group.Advanced, sortOrder: 45, preferredView: "ButtonNoLabel")]
        public ButtonValue SaveSnapshot
        {
            get
            {
                if (_saveSnapshot == null)
                {
                    _saveSnapshot = new ButtonValue(
                        labelFunc: () => null,
                        buttonLabelFunc: () =>
                        {
                            // The label is chosen in this order: an empty list gives an empty
                            // string, no saved snapshots gives Absent, and some saved snapshots
                            // give Complete only when every alignment is complete, otherwise
                            // Incomplete. For example, with three alignments where two are
                            // complete and one has none, Any is true and All is false, so the
                            // label is Incomplete.
                            if (_alignments.HasElements())
                            {
                                if (_alignments.Any(a => a.HasSavedSnapshot))
                                {
                                    if (_alignments.All(a => a.HasCompleteSavedSnapshot))
                                    {
                                        return $"{Localization.CommandStrings.SaveSnapshot} ({Localization.CommandStrings.SavedSnapshotComplete})";
                                    }

                                    return $"{Localization.CommandStrings.SaveSnapshot} ({Localization.CommandStrings.SavedSnapshotIncomplete})";
                                }

                                return $"{Localization.CommandStrings.SaveSnapshot} ({Localization.CommandStrings.SavedSnapshotAbsent})";
                            }

                            return string.Empty;
                        }
                    )
                    {
                        // Each click creates a fresh command holding the same list reference. All
                        // returns true for an empty list, so with no alignments the button stays
                        // enabled even though its label is empty.
                        OnUserClicked = () => new SaveAlignmentSnapshotCommand(_facade, _alignments),
                        EnabledCheck = () => _alignments.All(a => a.Locked == false)
                    };
                }

                return _saveSnapshot;
            }
        }

        private ButtonValue _restoreSnapshot;

        [Property(Group.Advanced, sortOrder: 46, preferredView: "ButtonNoLabel")]
        public ButtonValue RestoreSnapshot
        {
            get
            {
                if (_restoreSnapshot == null)
                {
                    // The restore label is fixed and does not depend on whether any snapshot
                    // exists; enabling uses the same no-lock rule as save.
                    _restoreSnapshot = new ButtonValue(
                        labelFunc: () => null,
                        buttonLabelFunc: () => Localization.CommandStrings.RestoreSnapshot
                    )
                    {
                        OnUserClicked = () => new RestoreAlignmentSnapshotCommand(_facade, _alignments),
                        EnabledCheck = () => _alignments.All(a => a.Locked == false)
                    };
                }

                return _restoreSnapshot;
            }
        }
    }
}
