/*
 * Adds a network alignment to the building and registers it for undo. It reports an analytics key
 * based on the new alignment's runtime type name. Unless ActivateAfterAdd is false, it makes the
 * alignment active through a nested SetAlignmentActiveCommand. GroupType reports Alignments for
 * grouping purposes.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	public class AddNetworkAlignmentCommand : CommandWithToyResult<AlignmentNetwork>, ICreateFeatureThatMightNeedToBeGrouped
	{
		private Alignment _newAlignment;

		public override Exception CanExecuteException => null;
        public bool ActivateAfterAdd { get; set; } = true;

        public AddNetworkAlignmentCommand(IFacade facade) : base(facade) { }

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
            var newCubby = Building.AddNetworkAlignment(GARSALIA.Data.Metrology.Strings.Network_Alignment + "1", null);
		    // The "as" cast gives null when the new toy is not an Alignment, and the analytics
		    // step below is skipped in that case.
		    _newAlignment = newCubby.GetToy() as Alignment;
			AddToUndo(newCubby, cancelToken);
			if (_newAlignment != null)
			{
				var alignmentType = _newAlignment.GetType().Name;
				// When Analytics is null, the key is null and is still passed to SignalAnalytics.
				string analyticsEntry = Analytics?.GetAlignmentAnalyticsKey(alignmentType);
				SignalAnalytics(analyticsEntry);
			}

			if (ActivateAfterAdd)
			{
				var sac = new SetAlignmentActiveCommand(Facade, _newAlignment);
				DoNestedCommand(sac, cancelToken);
			}

			RequestDirtSweep();
		}

		public override string Description 
		{
			get => CommandStrings.Add_Bundle_Alignment;
			set { }
		}
		public GroupNodeName GroupType => GroupNodeName.Alignments;
	}
}
