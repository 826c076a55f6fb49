/*
 * Creates a perimeter feature and fills it from a list of input toys. The feature is added under
 * the toy held by the given parent cubby, or under the top data node, and is recorded for undo.
 * Perimeter toys and perimeter features from the input are copied into its perimeters bucket. All
 * other toys go into its inputs bucket. Each group is copied by one nested copy command, and one
 * dirt sweep is requested at the end.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class CreatePerimeterFeatureCommand : CommandWithToyResult<PerimeterFeature>
    {
        public override Exception CanExecuteException { get { return null; } }

        public List<Toy> ToysForInput { get; }

        public Cubby ParentCubby { get; }

        public string CustomName { get; set; }

        public CreatePerimeterFeatureCommand(IFacade facade, List<Toy> toysForInput, Cubby parentCubby = null, string customName = null)
            : base(facade)
        {
            this.ToysForInput = toysForInput;
            this.ParentCubby = parentCubby;
            this.CustomName = customName;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // With no custom name, the default name is the localized perimeter label followed by
            // "1". A null or empty input list still creates the feature, just with empty buckets.
            Toy parentToy = ParentCubby?.GetToy() ?? Facade.Building.DataNode;
            string name = CustomName ?? UI.Localization.Strings.Perimeter + "1";
            Cubby cubby = Building.AddPerimeterFeature(parentToy, name);
            this.AddToUndo(cubby, cancelToken);
            if (this.ToysForInput != null && ToysForInput.Any())
            {
                PerimeterFeature feature = (PerimeterFeature)cubby.Data;

                // Toys are copied by their first holding cubby. Example: inputs [perimeter P,
                // plane X] put P's cubby in the perimeters bucket and X's cubby in the inputs
                // bucket. A group's copy command is skipped when that group is empty.
                var perimetersCubbies = ToysForInput.Where(t => t is PerimeterToy || t is PerimeterFeature).Select(t => t.GetFirstHolderOfMe()).ToList();
                if (perimetersCubbies.Any())
                {
                    InputBucket perimetersBucket = feature.GetPerimetersBucket();
                    // BlockSweeps is set on both nested copies; the single RequestDirtSweep at the
                    // end of Do comes after both of them.
                    var copyCmd = new CopyCommand(Facade, perimetersCubbies, perimetersBucket, false) { BlockSweeps = true };
                    DoNestedCommand(copyCmd, cancelToken);
                }

                var inputCubbies = ToysForInput.Where(t => t is not PerimeterToy and not PerimeterFeature).Select(t => t.GetFirstHolderOfMe()).ToList();
                if (inputCubbies.Any())
                {
                    InputBucket inputsBucket = feature.GetInputsBucket();
                    var copyCmd = new CopyCommand(Facade, inputCubbies, inputsBucket, false) { BlockSweeps = true };
                    DoNestedCommand(copyCmd, cancelToken);
                }
            }
            RequestDirtSweep();
        }

        public override string Description { get => CommandStrings.CreatePerimeterFeature; set { } }
    }
}
