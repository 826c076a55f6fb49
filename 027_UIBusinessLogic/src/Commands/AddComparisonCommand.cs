/*
 * Adds a comparison toy to the building, named Name or else the default comparison name. It goes
 * under ParentCubby or, when that is null, under the holder of the data node's toy. It signals a
 * "Comparison" analytics event, registers the new cubby for undo and requests a dirt sweep.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.Localization;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands
{
	public class AddComparisonCommand : CommandWithToyResult<ComparisonToy>
	{
		public override Exception CanExecuteException => null;

		public AddComparisonCommand(IFacade facade) : base(facade)
		{
		}

	    public override string Description
	    {
	        get => CommandStrings.Add_Comparison;
	        // The setter discards its value, so Description stays fixed.
	        set { }
	    }

	    public string Name { get; set; }

	    /// <summary>
	    /// Parent of the new toy. If null, a default will be used.
	    /// </summary>
	    public Cubby ParentCubby { get; set; }

	    public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
			SignalAnalytics("Comparison");
			var name = Name ?? CommandStrings.Comparison1;
			// The ??= writes the default back into ParentCubby, so after Do the property holds the
			// parent that was actually used.
			var cubbyToyIsParented = ParentCubby ??= Building.DataNode.GetToy().GetFirstHolderOfMe();
			var newCubby = Building.AddComparisonToy(cubbyToyIsParented, name);
			AddToUndo(newCubby, cancelToken);
			RequestDirtSweep();
		}
	}
}
