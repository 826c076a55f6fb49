using System;
using CommandStrings = UI.Localization.CommandStrings;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Set the reporting frame in bulk for measurement results
    /// </summary>
    public class SetReportItemFrameCommand : CommandBase
    {
        /// <summary>
        /// Holds each item's previous frame; filled by Do and read back by Undo.
        /// </summary>
        private Dictionary<ReportItemToy, FrameToy> _oldFrameToys;

        public override Exception CanExecuteException
        {
            get
            {
                // One locked item blocks the whole bulk change.
                if (!ReportItems.Any(t => t.Locked))
                    return null;

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        /// <summary>
        /// The frame of reference to set on the measurement results.
        /// </summary>
        public FrameToy NewFrame
        {
            get;
            set;
        }

        /// <summary>
        /// returns the set of measurement results that have been updated.
        /// </summary>
        public List<ReportItemToy> ReportItems
        {
            get;
            set;
        }

        public SetReportItemFrameCommand(IFacade facade, List<ReportItemToy> reportItems, FrameToy frame)
            : base(facade)
        {
            NewFrame = frame;
            ReportItems = reportItems;
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // A new map is built on every Do, so repeat runs record the frames current at that
            // time.
            _oldFrameToys = new Dictionary<ReportItemToy, FrameToy>();
            foreach (var reportItem in ReportItems)
            {
                // Add throws on duplicate items in the list, which stops partway through with
                // earlier items already changed.
                _oldFrameToys.Add(reportItem, reportItem.GetFrameOfReference());
                reportItem.SetFrameOfReference(NewFrame);
            }
        }

        public override void Undo()
        {
            foreach (var reportItem in ReportItems)
            {
                // Undo expects ReportItems to hold the same items as when Do ran; an item added
                // afterwards has no entry and the lookup throws.
                FrameToy frame = _oldFrameToys[reportItem];
                reportItem.SetFrameOfReference(frame);
            }
        }

        /// <summary>
        /// Gets a friendly description of the current command.  This is shown in the executed commands log
        /// and as the title of the undo/redo buttons.
        /// </summary>
        public override string Description { get => Strings.SetReportingFrame; set { } }
    }
}
