/*
 * Adds point-to-point best-fit settings to the shared alignment-settings base: allowable RMS
 * error, auto-correspondence match tolerance and match-by-input-order. Each lazily built value
 * reads its field from each alignment's behaviour settings cast to AlignmentBestFitSettings, which
 * gives null when the cast fails. It writes back through one SetPropertyOrFieldCommand that names
 * the field and targets the settings of all the alignments together. Each of the three is enabled
 * only while no alignment is locked, and with an empty list All returns true. A drill-down
 * snapshot bindable over the same alignments is also exposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Bindables.Composite.Alignments.Settings;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class PointToPointBestFitSettingsBindable : AlignmentSettingsBaseBindable
    {
        public PointToPointBestFitSettingsBindable(IFacade facade, List<Alignment> alignments)
            : base(facade, alignments)
        {
        }

        #region  Properties
        /// <summary>
        /// Gets the new value as the lambda argument. The value is bounded below by zero and has no
        /// practical upper bound.
        /// </summary>
        [Property(Mapping.Group.Advanced, true, 15, PreferedTemplate = "TextEntryLabelLeft")]
        public LengthValue AcceptableRmsDisplay => _acceptableRmsDisplay ??= new (()=> _facade, ()=> PropertyStrings.AllowableRmsError, DisplayPropertyTooltip.AllowableRmsErrorTooltip)
        {
            DataSource = () => Alignments?.Define(a => (a?.Behavior.Settings as AlignmentBestFitSettings)?.MaxAllowableRmsError),
            CommandWhenChanged = val => new SetPropertyOrFieldCommand(_facade, 
                Alignments.Select(a => a.Behavior).Select(b=> b.Settings),
                nameof(AlignmentBestFitSettings.MaxAllowableRmsError), val, Alignments),
            MinValue = 0,
            MaxValue = Double.MaxValue,
            EnabledCheck = () => Alignments.All(a => !a.Locked)
        };
        private LengthValue _acceptableRmsDisplay;

        [Property(Mapping.Group.Advanced, Order = 30, PreferedTemplate = "TextEntryLabelLeft")]
        public LengthValue AutoCorrespondMatchTolerance => _autoCorrespondMatchTolerance ??= new(() => _facade, () => PropertyStrings.AutoMatchTolerance)
        {
            DataSource = () => Alignments?.Define(a => (a?.Behavior.Settings as AlignmentBestFitSettings)?.AutoCorrespondMatchTolerance),
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, 
                Alignments.Select(a => a.Behavior).Select(b => b.Settings),
                nameof(AlignmentBestFitSettings.AutoCorrespondMatchTolerance), _autoCorrespondMatchTolerance.BuildingValue, Alignments),
            EnabledCheck = () => Alignments.All(a => !a.Locked)
        };
        private LengthValue _autoCorrespondMatchTolerance;

        [Property(Mapping.Group.Advanced, Order = 40, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue MatchByInputOrder => _matchByInputOrder ??= new(()=> PropertyStrings.MatchByInputOrder)
        {
            DataSource = () => Alignments?.Define(a => (a?.Behavior.Settings as AlignmentBestFitSettings)?.MatchByInputOrder),
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, 
                Alignments.Select(a => a.Behavior).Select(b => b.Settings),
                nameof(AlignmentBestFitSettings.MatchByInputOrder), _matchByInputOrder.BuildingValue, Alignments),
            EnabledCheck = () => Alignments.All(a => !a.Locked)
        };
        private BoolValue _matchByInputOrder;

		[Drillable(Mapping.Group.None)]
		public SnapshotBindable SnapshotBindable => _snapshotBindable ??= new (_facade, Alignments);
		private SnapshotBindable _snapshotBindable;
		#endregion
    }
}
