/*
 * Adds a circular pattern dimension under Parent's toy, or under the building data node when
 * Parent is null. Its name is the pattern dimension string with "1" appended. The new cubby is
 * registered for undo first. Any given features are then copied into its features bucket by a
 * nested CopyCommand, and one dirt sweep is requested at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	public class AddCircularPatternDimensionToyCommand : CommandWithToyResult<CircularPatternDimensionToy>
	{
		public override Exception CanExecuteException => null;
		public Cubby Parent { get; set; }
		public List<Toy> FeaturesForInput { get; }

		public AddCircularPatternDimensionToyCommand(IFacade facade, Cubby parent = null, List<Toy> featuresForInput = null) : base(facade)
		{
			Parent = parent;
			FeaturesForInput = featuresForInput;
		}

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
			var patternDimensionCubby = Building.AddCircularPatternDimension(Parent?.GetToy() ?? Building.DataNode, Strings.Pattern_Dimension + "1");
			AddToUndo(patternDimensionCubby, cancelToken);
			// The cubby's data is cast to CircularPatternDimensionToy to reach its features
			// bucket, which is the copy target below.
			var inputBucket = ((CircularPatternDimensionToy) patternDimensionCubby.Data).GetFeaturesBucket();

			// A null list and an empty list are treated alike: no copy is made.
			if (FeaturesForInput?.Any() == true)
			{
				// The holder cubby of each feature is what gets copied. The copy runs with
				// BlockSweeps set, and a single sweep is requested after it.
				var cc = new CopyCommand(Facade, FeaturesForInput.Select(t => t.GetFirstHolderOfMe()), inputBucket) {BlockSweeps = true};
				DoNestedCommand(cc, cancelToken);
			}
			RequestDirtSweep();
		}

		public override string Description
		{
			get => CommandStrings.Create_Pattern_Dimension;
			// Assignments are ignored, so Description always returns the localized
			// create-pattern-dimension text.
			set { }
		}
	}
}
