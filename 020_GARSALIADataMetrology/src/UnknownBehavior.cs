/*
 * Acts as a behavior with no geometry of its own. It builds nothing and reports every construction
 * attempt as invalid inputs, while still supplying an UnknownToy and generic construction
 * settings. It is not sticky, and it implements ISingleInputPlanable without adding members here.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Geometry;
using GARSALIA.Fitting.Geometry;

namespace GARSALIA.Data.Metrology
{
    /// <summary>Behavior capable of anything. It's always a choice. It's never final. But mostly this is used to
    /// open closed constructions when new input data is added.</summary>
    [Blur("UnknownBehavior", 0)]
    public class UnknownBehavior: GeometryBehavior, ISingleInputPlanable
    {
        public UnknownBehavior()
        {
            // The generic settings are given their own cloud extraction settings, so the settings
            // object starts with that member already set.
            _settings = new GeometryConstructionBehaviorSettings()
            {
                CloudExtractionSettings = new GeometryConstructionCloudExtractionSettings(),
            };
        }

        public UnknownBehavior(UnknownBehavior other): base(other)
        {
        }

        protected UnknownBehavior(BlurSerializer s): base(s)
        {
        }

        #region IBehavior

        public override string DescriptiveName { get { return Strings.Unknown; } }

        public override bool IsSticky => false;

        /// <summary>
        /// The method returns null without touching the building, the input bucket or either
        /// contributor set.
        /// </summary>
        public override string BuildIt(MetrologyBuilding bld, 
                                       InputBucket inputData, 
                                       IRemoveFromBuilding toyRemover,
                                       System.Threading.CancellationToken cancellationToken,
                                       ref HashSet<INTransform> nomContributors,
                                       ref HashSet<INTransform> actContributors)
        {
            return null;
        }

        #endregion
        #region Construction

        // Note these are based in the ComputeCalculatedChildrenLocal method for constructions so the toys are either
        // nominal or actual, not both.
        protected override PhysicalToy DoConstructionMethod(ConstructionMethod method, 
                                                            InputBucketContents info, 
                                                            bool isNominal, 
                                                            IRemoveFromBuilding toyRemover, 
                                                            System.Threading.CancellationToken cancellationToken,
                                                            ref HashSet<INTransform> contributors,
                                                            out string reasonInvalid)
        {
            reasonInvalid = Strings.Invalid_inputs;
            return null;
        }

        public override MetrologyBuildingToy MakeToy()
        {
            return new UnknownToy();
        }

        #endregion
    }
}
