/*
 * Maps a Construction to the view model that matches the runtime type of its actual behavior.
 * WrapBehavior asks the construction for that behavior, tests it against each known behavior class
 * in turn, and builds the matching view model with the same facade and construction. Any other
 * type falls back to a generic view model. A static set of construction methods is also exposed
 * for membership checks.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    public static class ConstructionBehaviorViewModelFactory
    {
        /// <summary>
        /// Meant for membership checks, which a HashSet answers in constant time; nothing in this
        /// class reads it.
        /// </summary>
        public static readonly HashSet<ConstructionMethod> ConstructionMethodsThatDontSkipInActionsPanel =
            new HashSet<ConstructionMethod>
            {
                ConstructionMethod.SurfacePoint,
                ConstructionMethod.SurfacePointVector,
                ConstructionMethod.Plane,
                ConstructionMethod.Cone,
                ConstructionMethod.Auto,
                ConstructionMethod.SinglePoint
            };

        public static object WrapBehavior(IFacade facade, Construction toy)
        {
            ConstructionBehavior behavior = toy.GetActualBehavior();

            // Arms are tried top to bottom and the first type match wins, so a behavior class
            // deriving from another listed one must sit above it. A null behavior matches no type
            // pattern and lands in the discard arm. The result is typed object.
            return behavior switch
            {
                CircleBehavior cb => new CircleBehaviorViewModel(cb, facade, toy),
                ConeBehavior cb => new ConeBehaviorViewModel(cb, facade, toy),
                CylinderBehavior cb => new CylinderBehaviorViewModel(cb, facade, toy),
                EllipseBehavior eb => new EllipseBehaviorViewModel(eb, facade, toy),
                LineBehavior lb => new LineBehaviorViewModel(lb, facade, toy),
                ParaboloidBehavior parb => new ParaboloidBehaviorViewModel(parb, facade, toy),
                PlaneBehavior pb => new PlaneBehaviorViewModel(pb, facade, toy),
                SlotBehavior sb => new SlotBehaviorViewModel(sb, facade, toy),
                SphereBehavior spb => new SphereBehaviorViewModel(spb, facade, toy),
                TorusBehavior tb => new TorusBehaviorViewModel(tb, facade, toy),
                AutoFeatureBehavior afb => new AutoBehaviorViewModel(afb, facade, toy),
                PointBehavior pb => new PointBehaviorViewModel(pb, facade, toy),
                EdgePointBehavior epb => new EdgePointBehaviorViewModel(epb, facade, toy),
                PointProjectorBehavior ppb => new PointProjectorBehaviorViewModel(ppb, facade, toy),
                CADFeatureBehavior cfb => new CADFeatureBehaviorViewModel(cfb, facade, toy),
                CADCurveBehavior ccb => new CADCurveBehaviorViewModel(ccb, facade, toy),
                UnknownBehavior ub => new UnknownBehaviorViewModel(ub, facade, toy),
                _ => new GenericConstructionBehaviorViewModel(behavior, facade, toy)
            };
        }     
    }
}
