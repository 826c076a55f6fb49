/*
 * Builds intersection points for a construction from its child toys, using the first registered
 * intersection provider that accepts those inputs. BuildIt makes sure the parent construction has
 * an actual node, prepares that node's output point features to match the chosen provider, and
 * then either reports invalid inputs or lets the provider compute into those outputs. The provider
 * list is static and shared by every instance. Its order decides which provider wins when more
 * than one accepts the same inputs.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Constructions.Intersector;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Behavior used to create an intersector construction. 
    /// This construction utilizes IntersectionProviders to compute intersections between two toys.
    /// New intersector algorithms can be added to IntersectionProviders to extend its support for 
    /// intersecting new types.
    /// This is intended to replace lots of legacy constructions like FeatureCenterConstruction, FeatureIntersector, ect.
    /// </summary>
    [Blur("IntersectorBehavior", 0)]
    public class IntersectorBehavior : ConstructionBehavior
    {
        public IntersectorBehavior()
        {
            _settings = new ConstructionBehaviorSettings();
        }

        public IntersectorBehavior(IntersectorBehavior other) : base(other)
        {
        }

        protected IntersectorBehavior(BlurSerializer s) : base(s)
        {
        }

        #region IBehavior

        public override string DescriptiveName => Strings.Intersector;
        /// <summary>
        /// This set is created empty and nothing here adds to it, so SelectableConstructionMethods
        /// returns an empty set. The same static instance is shared by every intersector.
        /// </summary>
        private static readonly HashSet<ConstructionMethod> AvailableConstructionMethods = new HashSet<ConstructionMethod>();
        /// <summary>
        /// BuildIt searches this list front to back, so an earlier provider takes precedence when
        /// several can intersect the same inputs.
        /// </summary>
        private static readonly List<IntersectionProviderBase> IntersectionProviders = new List<IntersectionProviderBase>()
        {
            new LineCircleIntersectionProvider(),
            new PlaneCircleIntersectionProvider(),
            new LineCylinderIntersectionProvider(),
            new LineConeIntersectionProvider(),
        };

        #endregion
        #region Construction

        public override HashSet<ConstructionMethod> SelectableConstructionMethods { get => AvailableConstructionMethods; }

        public override string BuildIt(MetrologyBuilding bld,
                                InputBucket inputData,
                                IRemoveFromBuilding toyRemover,
                                System.Threading.CancellationToken cancellationToken,
                                ref HashSet<INTransform> nomContributors,
                                ref System.Collections.Generic.HashSet<INTransform> actContributors)
        {
            var inputToys = inputData.GetChildToysAndDrillContainers();
            var actualNode = (Node)parentConstruction.GetActual();

            // The actual node is created and named only when it is missing, so an existing node
            // keeps its name across rebuilds.
            if (actualNode == null)
            {
                actualNode = (Node)parentConstruction.GetActualOrAdd();
                actualNode.Name = Strings.Intersections;
            }

            // FirstOrDefault returns null when no provider accepts the inputs, and that null is
            // handled further down.
            var intersectionProvider =
                IntersectionProviders.FirstOrDefault(ip => ip.Intersectable(inputToys));

            // This is true only for exactly two inputs that are each a Construction with a nominal
            // or computed nominal. Any other count or input type gives false.
            bool actual = inputToys.Count == 2 && inputToys
                          .All(it => it is Construction construction && construction.GetNominalOrComputedNominal() != null);
            // With no provider, two output points are still prepared. The call below runs before
            // the null check, so the node's outputs are initialized whether or not the inputs turn
            // out to be valid.
            int forward = intersectionProvider?.NumberOfIntersections ?? 2;
            IntersectionProviderBase.InitializeOutputPointFeatures(bld, actualNode, toyRemover, actual, forward);

            if (intersectionProvider == null)
            {
                this.LastConstructionMethod = ConstructionMethod.Unknown;
                return Strings.Inputs_Not_Valid_For_Intersection;
            }

            // LastConstructionMethod records the method of the provider that actually handled the
            // inputs; the invalid branch above sets it to Unknown instead.
            this.LastConstructionMethod = intersectionProvider.IntersectionConstructionMethod;
            var output = IntersectionProviderBase.GetOutputPointFeatures(actualNode);
            return intersectionProvider.ComputeIntersection(bld, output, inputToys, ref nomContributors, ref actContributors);
        }

        public override MetrologyBuildingToy MakeToy() => new Node(true);

        #endregion
    }
}
