/*
 * Adds a linear dimension feature under Parent's toy, or under the building data node when Parent
 * is null, named from the linear dimension string plus "1". The feature is registered for undo
 * first. Any supplied toys are then copied, as their holder cubbies, into its input bucket by a
 * nested CopyCommand with BlockSweeps set. One dirt sweep is requested at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands
{
	public class AddLinearDimensionFeatureCommand : CommandWithToyResult<LinearDimensionFeatureToy>
	{
		public override Exception CanExecuteException => null;
		public Cubby Parent { get; set; }
		public List<Toy> ToysForInput { get; }

		public AddLinearDimensionFeatureCommand(IFacade facade, Cubby parent = null, List<Toy> toysForInput = null) : base(facade)
		{
			Parent = parent;
			ToysForInput = toysForInput;
		}

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
            var newCubby = Building.AddLinearDimensionFeature(Parent?.GetToy() ?? Building.DataNode, Strings.Linear_Dimension + "1");
			AddToUndo(newCubby, cancelToken);
            // The cubby's data is cast to LinearDimensionFeatureToy to reach the input bucket that
            // receives the copied toys.
            var inputBucket = ((LinearDimensionFeatureToy)newCubby.Data).GetInputBucket();

            // Both a null list and an empty list skip the copy.
            if (ToysForInput?.Any() == true)
            {
                var cc = new CopyCommand(Facade, ToysForInput.Select(t => t.GetFirstHolderOfMe()), inputBucket) {BlockSweeps = true};
                DoNestedCommand(cc, cancelToken);
            }

			RequestDirtSweep();
		}

		public override string Description 
		{
			get => CommandStrings.Create_Linear_Dimension;
			// The setter ignores assignments, so the description is always the
			// create-linear-dimension text.
			set { }
		}
	}
}
