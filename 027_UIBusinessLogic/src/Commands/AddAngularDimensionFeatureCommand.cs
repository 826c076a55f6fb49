/*
 * Creates an angular dimension feature and can fill its inputs. Do adds the new feature cubby
 * under Parent, or under the building's data node when Parent is null, and registers it for undo.
 * If ToysForInput holds any toys, Do then runs a nested CopyCommand that copies each toy's first
 * holder into the feature's input bucket. Last, it requests a dirt sweep.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System.Collections.Generic;

namespace UI.BusinessLogic.Commands
{
    public class AddAngularDimensionFeatureCommand : CommandWithToyResult<AngularDimensionFeatureToy>
    {
        /// <summary>
        /// Returning null means nothing, not even a locked toy, blocks this command.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                return null;
            }
        }
        public Cubby Parent { get; set; }
        /// <summary>
        /// May be null; both null and an empty list skip the input copy in Do.
        /// </summary>
        public List<Toy> ToysForInput { get; }

        public AddAngularDimensionFeatureCommand(IFacade facade, Cubby parent = null, List<Toy> toysForInput = null) : base(facade)
        {
            Parent = parent;
            ToysForInput = toysForInput;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // The new feature is named with the localized angular dimension text followed by "1".
            var featureCubby = Building.AddAngularDimensionFeature(Parent?.GetToy() ?? Building.DataNode, Strings.Angular_Dimension + "1");
            // The feature is registered for undo before the nested copy runs, so it exists ahead
            // of its copied inputs.
            AddToUndo(featureCubby, cancelToken);
            // The cast requires the new cubby's Data to be an AngularDimensionFeatureToy.
            var inputBucket = ((AngularDimensionFeatureToy)featureCubby.Data).GetInputBucket();
            // The `?.Any() == true` test is false for a null list and for an empty one.
            if (ToysForInput?.Any() == true)
            {
                var copyCommand =
                   new CopyCommand(Facade, ToysForInput.Select(t => t.GetFirstHolderOfMe()), inputBucket, false)
                   {
                       BlockSweeps = true
                   };
                DoNestedCommand(copyCommand, cancelToken);
            }

            RequestDirtSweep();
        }

        public override string Description
        {
            get { return CommandStrings.Create_Angular_Dimension; }
            // Assignments are ignored, so the description text cannot be changed.
            set { }
        }
    }
}
