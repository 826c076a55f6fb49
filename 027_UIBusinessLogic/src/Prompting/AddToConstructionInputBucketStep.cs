/*
 * A selection step that copies the toys the user picks into the input buckets of a list of
 * constructions. The bucket list is rebuilt from the constructions each time the base asks for it,
 * and the base does the copying. The filter here keeps CAD items and geometry constructions from
 * being mixed.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public class AddToConstructionInputBucketStep : AddToInputBucketStepBase
{
    private readonly List<Construction> _constructions;

    public AddToConstructionInputBucketStep(IFacade facade, List<Construction> constructions)
        : base(facade, () => constructions.Select(c => (Toy)c.GetInputBucket()).ToList(), () => PromptingStrings.SelectInputsToAddPrompt)
    {
        _constructions = constructions;
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new AddToConstructionInputBucketStep(Facade, _constructions);
    }

    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions | AmbiguityResolutionBehavior.AssumeOutputMeshFromMeshMaker;

    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions | AmbiguityResolutionBehavior.AssumeOutputMeshFromMeshMaker;

    protected override bool IsSelectable(Toy toy)
    {
        // The base rules come first. A toy that is a bucket, a bucket's parent, a sibling inside
        // an InputBucket, or already in a bucket is rejected before any type test.
        if (!base.IsSelectable(toy)) return false;

        // Instruments are accepted without the CAD mixing check below.
        if (toy is Instrument) return true;

        // A cloud of type Splitted is never offered.
        if (toy is Cloud ct && ct.CloudType == CloudType.Splitted)
            return false;

        // Apart from instruments, only geometry constructions, point groups and physical toys can
        // be picked.
        var isValid = toy is GeometryConstruction || toy is PointGroupToy || toy is PhysicalToy;
        if (!isValid) return false;

        // A toy counts as CAD if it is a CAD toy, a CAD feature toy, or a geometry construction
        // whose behavior is a CAD feature.
        var isCad = (toy is CADToy || toy is CADFeatureToy || (toy as GeometryConstruction)?.Behavior is CADFeatureBehavior);

        var isGeomConstruction = toy is IPointReducible || toy is PointGroupToy || toy is Cloud;

        // A CAD toy is rejected if any target is a GeometryConstruction. A toy that is not
        // point-reducible, a point group or a cloud is rejected if any target has CAD feature
        // behavior. A non-CAD point-reducible toy skips the loop and is accepted.
        if (isCad || !isGeomConstruction)
        {
            foreach (var item in _constructions)
            {
                if (isCad && item is GeometryConstruction)
                {
                    isValid = false;
                    break;

                }
                else if (item.Behavior is CADFeatureBehavior && !isGeomConstruction)
                {
                    isValid = false;
                    break;
                }
            }
            return isValid;
        }
        return true;

    }
}
